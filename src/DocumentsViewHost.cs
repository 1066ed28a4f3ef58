/*
 * Keeps one shared instance of the document panel that shows a customer's ID and prescription,
 * along with the flags, display texts and dates that InspectionOverlay reads and changes. ShowView
 * and HideView swap this panel with DialogueManager's registry view. CheckID and CheckPrescription
 * reveal each document only if the customer has it and hide its check button until ResetViews
 * restores it. They then tell DialogueManager what was found and refresh the overlay's buttons.
 * Several methods also advance the tutorial by one screen when TutorialHub is at a matching step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DocumentsViewHost : MonoBehaviour
{
    public static DocumentsViewHost instance;
    public GameObject IDHost;
    public GameObject PrescriptionHost;
    public GameObject IDButton;
    public GameObject PrescriptionButton;
    public GameObject IDMissing;
    public GameObject PrescriptionMissing;
    
    /// <summary>
    /// Whether the customer presents each document. InspectionOverlay sets these to false when a
    /// check finds the document invalid, which keeps its panel hidden.
    /// </summary>
    public bool hasID;
    public bool hasPrescription;
    /// <summary>
    /// Read by InspectionOverlay.CheckFinalOrder to decide whether selling prescription or
    /// age-restricted items is allowed.
    /// </summary>
    public bool validId;
    public bool validPrescription;
    
    public Text IDName;
    public Text IDBirthDate;
    public Text IDExpirationDate;
    public Text Medication1;
    public Text Medication2;
    public Text PrescriptionMedication;
    public Text PrescriptionName;
    public Text PrescriptionExpirationDate;
    public Text PrescriptionDateOfIssue;

    /// <summary>
    /// Compared against DialogueManager.currentDateTime by InspectionOverlay for the age, expiry
    /// and issue-date checks.
    /// </summary>
    public DateTime IDBirthDay;
    public DateTime IDExpirationDay;
    public DateTime PrescriptionExpirationDay;
    public DateTime PrescriptionIssueDay;

    private Tutorial _tutorialView;
    public InspectionOverlay inspectionOverlay;
    
    private void Awake()
    {
        // Only the first instance registers, and a later one destroys its own GameObject. The
        // panel starts hidden, with time at normal speed and inspection mode off.
        if (instance == null)
        {
            instance = this;
            _tutorialView = GetComponentInChildren<Tutorial>();
            if (_tutorialView != null)
            {
                _tutorialView.gameObject.SetActive(false);
            }
            Time.timeScale = 1f;
            gameObject.SetActive(false);
            inspectionOverlay.HideInspectionMode();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void NextView()
    {
        // Tutorial step: at EventID 10 this hides screen 9, shows screen 10 and moves to 11, the
        // step CheckPrescription waits for.
        if (TutorialHub.Instance?.EventID == 10)
        {
            TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID - 1].SetActive(false);
            TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID].SetActive(true);
            TutorialHub.Instance.EventID++;
        }
        GetComponent<Animator>().SetTrigger("Next");
    }

    public void PreviousView()
    {
        GetComponent<Animator>().SetTrigger("Previous");
    }

    public void CheckID()
    {
        if (TutorialHub.Instance?.EventID == 4 || TutorialHub.Instance?.EventID == 8)
        {
            TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID - 1].SetActive(false);
            TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID].SetActive(true);
            TutorialHub.Instance.EventID++;
        }

        // With an ID, the panel is shown and the missing marker is shrunk to zero scale. Without
        // one, the marker stays visible. The button is hidden either way, so the check runs once
        // until ResetViews.
        if (hasID)
        {
            IDMissing.transform.localScale = Vector3.zero;
            IDHost.SetActive(true);
        }
        IDButton.SetActive(false);
        DialogueManager.instance.TriggerDialogueID(hasID);
        // Runs last because UpdateActiveState reads the ID panel and check button states that were
        // just set.
        inspectionOverlay.UpdateActiveState();
    }

    public void CheckPrescription()
    {
        if (TutorialHub.Instance?.EventID == 11)
        {
            TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID - 1].SetActive(false);
            TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID].SetActive(true);
            TutorialHub.Instance.EventID++;
        }
        if (hasPrescription)
        {
            PrescriptionHost.SetActive(true);
            PrescriptionMissing.transform.localScale = Vector3.zero;
        }
        PrescriptionButton.SetActive(false);
        DialogueManager.instance.TriggerDialoguePrescription(hasPrescription);
        inspectionOverlay.UpdateActiveState();
    }

    /// <summary>
    /// Returns both documents to their unchecked state: panels hidden, missing markers at full
    /// scale and check buttons shown.
    /// </summary>
    public void ResetViews()
    {
        PrescriptionHost.SetActive(false);
        IDHost.SetActive(false);
        IDMissing.transform.localScale = Vector3.one;
        PrescriptionMissing.transform.localScale = Vector3.one;
        IDButton.SetActive(true);
        PrescriptionButton.SetActive(true);
    }

    public void ShowView()
    {
        if (TutorialHub.Instance?.EventID == 3 || TutorialHub.Instance?.EventID == 7)
        {
            TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID - 1].SetActive(false);
            TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID].SetActive(true);
            TutorialHub.Instance.EventID++;
        }
        gameObject.SetActive(true);
        DialogueManager.instance.registyView.SetActive(false);
        
        if (_tutorialView != null)
        {
            _tutorialView.gameObject.SetActive(true);
        }

        inspectionOverlay.UpdateActiveState();
    }

    public void HideView()
    {
        if (TutorialHub.Instance?.EventID == 5)
        {
            TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID - 1].SetActive(false);
            TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID].SetActive(true);
            TutorialHub.Instance.EventID++;
        }
        if (_tutorialView != null)
        {
            _tutorialView.gameObject.SetActive(false);
        }
        // Restores normal time speed, puts the registry view back and leaves inspection mode.
        Time.timeScale = 1f;
        gameObject.SetActive(false);
        DialogueManager.instance.registyView.SetActive(true);
        inspectionOverlay.HideInspectionMode();
    }
}
