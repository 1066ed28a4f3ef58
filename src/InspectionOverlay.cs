/*
 * Runs the document inspection mode. The player picks two field buttons, and the text inside each
 * button is matched against the field name constants to decide which check applies. Checks read
 * the documents and dates held by DocumentsViewHost and DialogueManager. Each check may invalidate
 * a document, remove an item from DialogueManager.order or only show a hint, and reports its
 * result through a popup. UpdateActiveState shows only the buttons for documents on screen,
 * relying on the fixed child order found in Start. CheckFinalOrder prices the order and pays the
 * result into GameManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  This class handles inspection overlay for documents
/// </summary>
public class InspectionOverlay : MonoBehaviour
{
    [SerializeField] private GameObject contextualPopup;
    
    public const string MEDICATION_1 = "Medication1";
    public const string MEDICATION_2 = "Medication2";
    public const string CURRENT_DATE = "CurrentDate";
    public const string ID_NAME = "IDName";
    public const string ID_BIRTH_DATE = "IDBirthDate";
    public const string ID_EXPIRATION_DATE = "IDExpirationDate";
    public const string PRESCRIPTION_MEDICATION = "PrescriptionMedication";
    public const string PRESCRIPTION_NAME = "PrescriptionName";
    public const string PRESCRIPTION_EXPIRATION_DATE = "PrescriptionExpirationDate";
    public const string PRESCRIPTION_DATE_OF_ISSUE = "PrescriptionDateOfIssue";
    public const string ID_MISSING = "IDMissing";
    public const string PRESCRIPTION_MISSING = "PrescriptionMissing";

    [SerializeField] private GameObject inspectionModeButton;
    [SerializeField] private GameObject inspectionModeOverlay;
    
    private bool inspectionMode;
    /// <summary>
    /// All Button children in hierarchy order. UpdateActiveState addresses them by index, so that
    /// order matters.
    /// </summary>
    private List<Button> buttons = new List<Button>();
    /// <summary>
    /// The buttons picked for the current comparison. A check runs once it holds two, and the check
    /// then clears it.
    /// </summary>
    private List<Button> selected = new List<Button>();

    [SerializeField] private Color buttonActive;
    [SerializeField] private Color buttonInactive;

    [SerializeField] private GameObject checkPrescriptionButton;
    [SerializeField] private GameObject checkIDButton;
    
    private void Start()
    {
        buttons.AddRange(GetComponentsInChildren<Button>());
        HideInspectionMode();
    }

    public void RegisterButtonPressed(Button button)
    {
        // Picking a field while inspection mode is off switches the mode on first, which also
        // clears any old selection.
        if (!inspectionMode)
        {
            ToggleInspectionMode();
        }

        // Clicking a picked button again deselects it. Otherwise the oldest pick is dropped if two
        // are already held.
        if (selected.Contains(button))
        {
            selected.Remove(button);
        }
        else
        {
            if (selected.Count > 1)
            {
                selected.RemoveAt(0);
            }

            selected.Add(button);
        }
        
        for (int i = 0; i < buttons.Count; i++)
        {
            // Picked buttons are tinted cyan and the rest white.
            buttons[i].gameObject.GetComponent<Image>().color = selected.Contains(buttons[i]) ? Color.cyan : Color.white;
        }

        if (selected.Count > 1)
        {
            InconsistencyCheck();
        }
    }

    public void InconsistencyCheck()
    {
        bool inconsistencyFound = false;
        
        // Each button's child text names the field it stands for. The two names are joined with a
        // space and tested against each field pair below, and several checks may fire for one
        // pair.
        string str1 = selected[0].GetComponentInChildren<Text>().text;
        string str2 = selected[1].GetComponentInChildren<Text>().text;
        
        Debug.Log("Checking " + str1 + " against " + str2);

        if (UtililyFunctionsStatic.Contains(str1 + " " + str2, ID_NAME, PRESCRIPTION_NAME))
        {
            // The names are compared as displayed text. Any difference invalidates the
            // prescription, hides its panel and shows the missing marker.
            if (DocumentsViewHost.instance.IDName.text != DocumentsViewHost.instance.PrescriptionName.text)
            {
                ShowPopup("Inconsistency found!", "Prescription is invalid!");
                DocumentsViewHost.instance.hasPrescription = false;
                DocumentsViewHost.instance.PrescriptionHost.SetActive(false);
                inconsistencyFound = true;
                DocumentsViewHost.instance.PrescriptionMissing.transform.localScale = Vector3.one;
            }
        }
        
        if (UtililyFunctionsStatic.Contains(str1 + " " + str2, ID_EXPIRATION_DATE,CURRENT_DATE))
        {
            // The ID counts as expired only when the current date is later than the expiry date,
            // so an ID expiring today still passes.
            if (DialogueManager.instance.currentDateTime.CompareTo(DocumentsViewHost.instance.IDExpirationDay) > 0)
            {
                ShowPopup("Inconsistency found!", "ID is invalid/expired!");
                DocumentsViewHost.instance.hasID = false;
                DocumentsViewHost.instance.IDHost.SetActive(false);
                inconsistencyFound = true;
                DocumentsViewHost.instance.IDMissing.transform.localScale = Vector3.one;
            }
        }
        
        if (UtililyFunctionsStatic.Contains(str1 + " " + str2, PRESCRIPTION_EXPIRATION_DATE, CURRENT_DATE))
        {
            // Same rule as the ID check: only a current date after the expiry date fails.
            if (DialogueManager.instance.currentDateTime.CompareTo(DocumentsViewHost.instance.PrescriptionExpirationDay) > 0)
            {
                ShowPopup("Inconsistency found!", "Prescription is invalid/expired!");
                DocumentsViewHost.instance.hasPrescription = false;
                DocumentsViewHost.instance.PrescriptionHost.SetActive(false);
                inconsistencyFound = true;
                DocumentsViewHost.instance.PrescriptionMissing.transform.localScale = Vector3.one;
            }
        }
        
        
        if (UtililyFunctionsStatic.Contains(str1 + " " + str2, PRESCRIPTION_DATE_OF_ISSUE, CURRENT_DATE))
        {
            // An issue date after the current date marks the prescription as forged.
            if (DialogueManager.instance.currentDateTime.CompareTo(DocumentsViewHost.instance.PrescriptionIssueDay) < 0)
            {
                ShowPopup("Inconsistency found!", "Prescription is invalid/forged!");
                DocumentsViewHost.instance.hasPrescription = false;
                DocumentsViewHost.instance.PrescriptionHost.SetActive(false);
                inconsistencyFound = true;
                DocumentsViewHost.instance.PrescriptionMissing.transform.localScale = Vector3.one;
            }
        }

        // Pairing the current date with the birth date only reports the age as a hint and changes
        // no state.
        if (UtililyFunctionsStatic.Contains(str1 + " " + str2, CURRENT_DATE, ID_BIRTH_DATE))
        {
            int age = UtililyFunctionsStatic.YearsSince(DialogueManager.instance.currentDateTime, DocumentsViewHost.instance.IDBirthDay);
            Debug.Log(age + " = age");
            ShowPopup("Age check!", "This person's age is " + age + ". Hint: Inspect Birth Date and age restricted drug to check if it can be purchased");
            inconsistencyFound = true;
        }

        if (UtililyFunctionsStatic.Contains(str1 + " " + str2, MEDICATION_1, ID_BIRTH_DATE) || 
            UtililyFunctionsStatic.Contains(str1 + " " + str2, MEDICATION_2, ID_BIRTH_DATE))
        {
            int age = UtililyFunctionsStatic.YearsSince(DialogueManager.instance.currentDateTime, DocumentsViewHost.instance.IDBirthDay);
            
            // The first medication field maps to order[0] and the second to order[1]. Example: at
            // age 19, an item flagged adults21 fails 19 < 21, so the item is removed from the
            // order and the list is refreshed.
            for (int i = 0; i < DialogueManager.instance.order.Count; i++)
            {
                if (i == 0 && UtililyFunctionsStatic.Contains(str1 + " " + str2, MEDICATION_1, ID_BIRTH_DATE) ||
                    i == 1 && UtililyFunctionsStatic.Contains(str1 + " " + str2, MEDICATION_2, ID_BIRTH_DATE))
                {
                    if (DialogueManager.instance.order[i].Item1.adults18 && age < 18 ||
                        DialogueManager.instance.order[i].Item1.adults21 && age < 21)
                    {
                        ShowPopup("Inconsistency found!", "Can't purchase " + DialogueManager.instance.order[i].Item1.name + " because underaged!");
                        inconsistencyFound = true;
                        DialogueManager.instance.order.RemoveAt(i);
                        DialogueManager.instance.UpdateScrollViewInformation();
                        // At tutorial step 9, an underage removal moves the tutorial on.
                        if (TutorialHub.Instance?.EventID == 9)
                        {
                            TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID - 1].SetActive(false);
                            TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID].SetActive(true);
                            TutorialHub.Instance.EventID++;
                        }
                    }
                    else
                    {
                        ShowPopup("Looks right!", "This person is definitely old enough to buy " + DialogueManager.instance.order[i].Item1.name);
                        inconsistencyFound = true;
                    }
                }
            }
        }
        
        if (UtililyFunctionsStatic.Contains(str1 + " " + str2, MEDICATION_1, ID_MISSING) || 
            UtililyFunctionsStatic.Contains(str1 + " " + str2, MEDICATION_2, ID_MISSING))
        {
            for (int i = 0; i < DialogueManager.instance.order.Count; i++)
            {
                if (i == 0 && UtililyFunctionsStatic.Contains(str1 + " " + str2, MEDICATION_1, ID_MISSING) ||
                    i == 1 && UtililyFunctionsStatic.Contains(str1 + " " + str2, MEDICATION_2, ID_MISSING) )
                {
                    // Any age-restricted item needs an ID, so pairing it with the missing-ID
                    // marker removes it from the order.
                    if (DialogueManager.instance.order[i].Item1.adults18 || DialogueManager.instance.order[i].Item1.adults21)
                    {
                        ShowPopup("Inconsistency found!", "Can't purchase " + DialogueManager.instance.order[i].Item1.name + " because is requires ID!");
                        inconsistencyFound = true;
                        DialogueManager.instance.order.RemoveAt(i);
                        DialogueManager.instance.UpdateScrollViewInformation();
                    }
                    else
                    {
                        ShowPopup("Looks right!", "ID is not required to buy " + DialogueManager.instance.order[i].Item1.name + ", it is not age restricted drug");
                        inconsistencyFound = true;
                    }
                }
            }
        }
        
        
        
        if (UtililyFunctionsStatic.Contains(str1 + " " + str2, MEDICATION_1, PRESCRIPTION_MISSING) || 
            UtililyFunctionsStatic.Contains(str1 + " " + str2, MEDICATION_2, PRESCRIPTION_MISSING))
        {
            for (int i = 0; i < DialogueManager.instance.order.Count; i++)
            {
                if (i == 0 && UtililyFunctionsStatic.Contains(str1 + " " + str2, MEDICATION_1, PRESCRIPTION_MISSING) ||
                    i == 1 && UtililyFunctionsStatic.Contains(str1 + " " + str2, MEDICATION_2, PRESCRIPTION_MISSING) )
                {
                    // Prescription items are removed from the order when the prescription is
                    // missing.
                    if (DialogueManager.instance.order[i].Item1.prescription)
                    {
                        ShowPopup("Inconsistency found!", "Can't purchase " + DialogueManager.instance.order[i].Item1.name + " because is requires prescription!");
                        // At tutorial step 12, this hides the last tutorial screen, stores the
                        // TutorialPassed key and ends the day.
                        if (TutorialHub.Instance?.EventID == 12)
                        {
                            TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID - 1].SetActive(false);
                            PlayerPrefs.SetInt("TutorialPassed", 0);
                            GameManager.instance.dayIsOver = true;
                            TutorialHub.Instance.EventID++;
                        }
                        inconsistencyFound = true;
                        DialogueManager.instance.order.RemoveAt(i);
                        DialogueManager.instance.UpdateScrollViewInformation();
                    }
                    else
                    {
                        ShowPopup("Looks right!", "Prescription is not required to buy " + DialogueManager.instance.order[i].Item1.name);
                        inconsistencyFound = true;
                    }
                }
            }
        }

        // Clearing here means each pair is checked once. UpdateView then resets the highlights if
        // inspection mode is on.
        selected.Clear();
        UpdateView();
        
        // Hints and "Looks right" replies also count as findings, so this popup appears only when
        // no field pair matched.
        if (!inconsistencyFound)
        {
            ShowPopup("Hmm...", "Connecting these two doesn't make any sense.. hmmm.. Should I check something else?");
        }
    }

    public void CheckFinalOrder()
    {
        // The age comes from the stored ID birth date.
        int age = UtililyFunctionsStatic.YearsSince(DialogueManager.instance.currentDateTime, DocumentsViewHost.instance.IDBirthDay);

        float orderCost = 0;
        string feedbackString = String.Empty;
        for (int i = 0; i < DialogueManager.instance.order.Count; i++)
        {
            // The quantity comes from the scroll view entry at the drug's index in drugsList.
            // Items with a quantity of zero are skipped.
            int amount = DialogueManager.instance.scrollViewEntries[DialogueManager.instance.drugsList.IndexOf(DialogueManager.instance.order[i].Item1)].GetComponentInChildren<NumberSelectorScript>().GetNumber();
            if (amount > 0)
            {
                bool appropriateSell = true;
                // Rules are tried in order and only the first failure is reported: underage first,
                // then an invalid prescription for prescription items, then an invalid ID for
                // age-restricted items.
                if ((age < 18 && DialogueManager.instance.order[i].Item1.adults18) ||
                    (age < 21 && DialogueManager.instance.order[i].Item1.adults21))
                {
                    appropriateSell = false;
                    feedbackString += DialogueManager.instance.order[i].Item1.name + " was sold to an underaged person! ";
                }
                else if (DialogueManager.instance.order[i].Item1.prescription && !DocumentsViewHost.instance.validPrescription)
                {
                    appropriateSell = false;
                    feedbackString += DialogueManager.instance.order[i].Item1.name + " was sold to a person with invalid prescription! ";
                }
                else if (DialogueManager.instance.order[i].Item1.adults18 || DialogueManager.instance.order[i].Item1.adults21)
                {
                    if (!DocumentsViewHost.instance.validId)
                    {
                        appropriateSell = false;
                        feedbackString += DialogueManager.instance.order[i].Item1.name + " was sold to a person with invalid ID! ";
                    }
                }

                // A proper sale earns price times quantity, while an improper one costs a flat 50
                // whatever the quantity. Example: 3 units at 4 add 12, but selling those 3 to a
                // minor subtracts 50.
                if (appropriateSell)
                {
                    orderCost += DialogueManager.instance.order[i].Item1.price * amount;
                }
                else
                {
                    orderCost -= 50;
                }
            }
        }

        ShowPopup("Order complete!", feedbackString + "Money made = " + orderCost);
        
        // The total may be negative, which lowers the balance.
        GameManager.instance.UpdateMoney(orderCost);
    }
    
    /// <summary>
    /// Flips inspection mode and applies the matching show or hide routine.
    /// </summary>
    public void ToggleInspectionMode()
    {
        inspectionMode = !inspectionMode;

        if (inspectionMode)
        {
            ShowInspectionMode();
        }
        else
        {
            HideInspectionMode();
        }
    }

    private void ShowInspectionMode()
    {
        selected.Clear();
        for (int i = 0; i < buttons.Count; i++)
        {
            // The selection was just cleared, so every button is reset to white.
            buttons[i].gameObject.GetComponent<Image>().color = selected.Contains(buttons[i]) ? Color.cyan : Color.white;
        }
        UpdateActiveState();
        inspectionModeButton.GetComponent<Image>().color = buttonActive;
        inspectionModeOverlay.SetActive(true);
    }

    public void UpdateActiveState()
    {
        // May be called before Start has run, so the button list is filled on demand.
        if (buttons.Count == 0)
        {
            Start();
        }
        bool idCheck = DocumentsViewHost.instance.IDHost.active && DocumentsViewHost.instance.hasID;
        bool prescriptionCheck = DocumentsViewHost.instance.PrescriptionHost.active && DocumentsViewHost.instance.hasPrescription;
        // Indices 0 and 1 are always shown, and 2 only when the order has at least two entries.
        // Indices 3 to 5 show while the ID panel is visible and the customer has an ID, and 6 to 9
        // likewise for the prescription. At least 12 buttons must exist.
        buttons[0].gameObject.SetActive(true);
        buttons[1].gameObject.SetActive(true);
        buttons[2].gameObject.SetActive(DialogueManager.instance.order.Count > 1);
        for (int i = 3; i < 6; i++)
        {
            buttons[i].gameObject.SetActive(idCheck);
        }
        for (int i = 6; i < 10; i++)
        {
            buttons[i].gameObject.SetActive(prescriptionCheck);
        }
        
        // Indices 10 and 11 appear only after the matching check button is gone and the document
        // turned out to be missing.
        buttons[10].gameObject.SetActive(!checkIDButton.active && !DocumentsViewHost.instance.hasID);
        buttons[11].gameObject.SetActive(!checkPrescriptionButton.active && !DocumentsViewHost.instance.hasPrescription);
    }

    public void HideInspectionMode()
    {
        inspectionMode = false;
        for (int i = 0; i < buttons.Count; i++)
        {
            // Buttons are made fully transparent rather than deactivated, so they stay active but
            // cannot be seen.
            buttons[i].gameObject.GetComponent<Image>().color = Color.clear;
        }
        inspectionModeButton.GetComponent<Image>().color = buttonInactive;
        inspectionModeOverlay.SetActive(false);
    }

    public void UpdateView()
    {
        if (inspectionMode)
        {
            ShowInspectionMode();
        }
    }

    public void ShowPopup(string header, string popupText)
    {
        GameObject popup = Instantiate(contextualPopup);
        popup.GetComponent<ContextualPopup>().Init(header, popupText);
        // The popup is parented to the object tagged MainCanvas while keeping its local layout. It
        // is then placed at sibling index 3, which fixes its drawing order among the canvas
        // children.
        popup.transform.SetParent(GameObject.FindGameObjectWithTag("MainCanvas").transform, false);
        popup.transform.SetSiblingIndex(3);
    }
}
