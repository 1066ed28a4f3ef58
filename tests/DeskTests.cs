/*
 * Drives the documents desk: opening it from the registry, paging through documents, and the
 * inspection overlay, where connecting two fields gives a verdict popup. Check clears the old
 * popups, waits briefly so they are destroyed, refreshes the overlay, presses two field buttons
 * directly, and joins the texts of all popups. Field looks up a button by name among the overlay's
 * direct children. The tests write dates and flags on DocumentsViewHost.instance, so each case
 * starts from a known ID or prescription state rather than the random customer's.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeskTests
{
    /// <summary>
    /// Read anew at each use, so the instance created after a restart is the one seen.
    /// </summary>
    private static DocumentsViewHost Desk { get { return DocumentsViewHost.instance; } }

    /// <summary>Presses two inspection fields, as their ButtonsSlave does, and returns the new popups' texts.</summary>
    private static string Check(string first, string second)
    {
        foreach (ContextualPopup old in UnityEngine.Object.FindObjectsOfType<ContextualPopup>()) old.DestroyPopup();
        // Unity destroys objects at the end of the frame, so a short wait keeps the old popups out
        // of the search below.
        Play.Do("wait 0.02");
        // Refreshed before the presses, since the tests change desk fields directly between
        // checks.
        Desk.inspectionOverlay.UpdateActiveState();
        Desk.inspectionOverlay.RegisterButtonPressed(Field(first));
        Desk.inspectionOverlay.RegisterButtonPressed(Field(second));
        // All Text components under all popups are joined with spaces, so one Contains can match
        // any part of a verdict.
        return string.Join(" ", UnityEngine.Object.FindObjectsOfType<ContextualPopup>().SelectMany(p => p.GetComponentsInChildren<Text>()).Select(t => t.text));
    }

    private static Button Field(string name)
    {
        Transform fields = Desk.inspectionOverlay.transform;
        // Only direct children are searched. First throws when no button has the name.
        return Enumerable.Range(0, fields.childCount).Select(i => fields.GetChild(i).GetComponent<Button>()).First(b => b != null && b.name == name);
    }

    [Fact]
    public void DeskOpensChecksDocumentsAndCloses()
    {
        Play.Fresh();
        Play.Do("click Start", "wait 8", "click Documents");
        Assert.True(Desk.gameObject.activeSelf);
        Assert.False(DialogueManager.instance.registyView.activeSelf);
        string view = Play.Do("click CheckID");
        // The customer answers with one of two lines, so either is accepted.
        Assert.Contains(Play.Text("DialogueBox"), new[] { "Hmm, let me see.. I guess I left it at home haha whoops. It's not gonna be a problem though, right?", "I don't have it on me, but you trust me right?" });
        Assert.Contains("Marker ID missing", view);
        Assert.DoesNotContain("CheckIDLabel", view);
        Assert.Contains("IDMissingLabel", view);
        Assert.DoesNotContain("IDNameLabel", view);
        Play.Do("click Back");
        Assert.False(Desk.gameObject.activeSelf);
        Assert.True(DialogueManager.instance.registyView.activeSelf);

        // Serving Atenetine x2 sends the first customer off, and after 11 seconds the next one
        // arrives. Next and then Previous must send both animator triggers in that order.
        Play.Do("click Plus0", "click Plus0", "click Sell", "wait 11", "click Documents", "click Next", "click Previous");
        Assert.Equal(new[] { "Next", "Previous" }, Desk.GetComponent<Animator>().triggers);
        view = Play.Do("click CheckID");
        Assert.Contains(Play.Text("DialogueBox"), new[] { "Hmm.. Let me take a look.. ah, here it is", "Yup, here you go" });
        Assert.DoesNotContain("Marker ID missing", view);
        Assert.Contains("IDName: " + Desk.IDName.text, view);
        Assert.Contains("IDBirthDateLabel", view);
        Assert.DoesNotContain("IDMissingLabel", view);
    }

    [Fact]
    public void InspectionRulesGiveTheirPopupsAndEffects()
    {
        Play.Fresh();
        Play.Do("click Start", "wait 8", "click Plus0", "click Plus0", "click Sell", "wait 11", "click Documents", "click CheckID");
        // Forced true so that CheckPrescription has a prescription to show.
        Desk.hasPrescription = true;
        Play.Do("click CheckPrescription", "click Inspect");
        // Every date set below is relative to the game's current date, so the verdicts do not
        // depend on which date the game uses.
        DateTime today = DialogueManager.instance.currentDateTime;

        Play.Do("click IDName");
        // Clicking one field toggles its cyan highlight, and a second click restores white.
        Assert.Equal(Color.cyan, Field("IDName").GetComponent<Image>().color);
        Play.Do("click IDName");
        Assert.Equal(Color.white, Field("IDName").GetComponent<Image>().color);
        Assert.Contains("Connecting these two doesn't make any sense", Check("IDName", "CurrentDate"));
        Assert.Contains("Connecting these two doesn't make any sense", Check("IDName", "PrescriptionName"));

        // A birth date exactly 20 years back gives age 20, matching the birthday rule in
        // UtilityTests.
        Desk.IDBirthDay = today.AddYears(-20);
        Assert.Contains("This person's age is 20.", Check("CurrentDate", "IDBirthDate"));
        Assert.Contains("This person is definitely old enough to buy Flutulosin", Check("IDBirthDate", "Medication1"));

        // An issue day after the expiry day counts as forged. The verdict also takes the
        // prescription away, so both the flag and the host are restored before the next check.
        Desk.PrescriptionIssueDay = today.AddDays(1);
        Desk.PrescriptionExpirationDay = today;
        Assert.Contains("Prescription is invalid/forged!", Check("PrescriptionDateOfIssue", "CurrentDate"));
        Assert.False(Desk.hasPrescription || Desk.PrescriptionHost.activeSelf);
        Desk.hasPrescription = true;
        Desk.PrescriptionHost.SetActive(true);
        // A prescription expiring today is still valid; one expiring a day earlier is reported
        // expired. The pair is accepted in either order.
        Assert.DoesNotContain("expired", Check("PrescriptionExpirationDate", "CurrentDate"));
        Desk.PrescriptionExpirationDay = today.AddDays(-1);
        Assert.Contains("Prescription is invalid/expired!", Check("CurrentDate", "PrescriptionExpirationDate"));
        Assert.False(Desk.hasPrescription);
        Desk.hasPrescription = true;
        Desk.PrescriptionHost.SetActive(true);
        Desk.PrescriptionName.text = "Someone Else";
        Assert.Contains("Prescription is invalid!", Check("PrescriptionName", "IDName"));
        // After the name mismatch removes the prescription, the PrescriptionMissing field is at
        // full scale.
        Assert.Equal(Vector3.one, Desk.PrescriptionMissing.transform.localScale);
        Assert.Contains("Prescription is not required to buy Flutulosin", Check("Medication1", "PrescriptionMissing"));

        Desk.IDExpirationDay = today;
        Assert.DoesNotContain("expired", Check("IDExpirationDate", "CurrentDate"));
        Desk.IDExpirationDay = today.AddDays(-1);
        Assert.Contains("ID is invalid/expired!", Check("IDExpirationDate", "CurrentDate"));
        // An expired ID is taken away the same way as an expired prescription.
        Assert.False(Desk.hasID || Desk.IDHost.activeSelf);
        Assert.Contains("Can't purchase Flutulosin because is requires ID!", Check("IDMissing", "Medication1"));
        // Refusing Flutulosin for lack of ID leaves the order empty.
        Assert.Empty(DialogueManager.instance.order);

        Play.Do("wait 11", "click Documents", "click CheckID", "click CheckPrescription");
        Assert.Contains("Can't purchase Escitalokast because underaged!", Check("Medication2", "IDBirthDate"));
        // The underage verdict removes Escitalokast, leaving Citalomorphine as the only line.
        Assert.Equal("Citalomorphine", DialogueManager.instance.order.Single().Item1.name);
        Assert.Contains("Can't purchase Citalomorphine because is requires prescription!", Check("Medication1", "PrescriptionMissing"));
    }

    [Fact]
    public void PopupIsDismissedAndGone()
    {
        Play.Fresh();
        Play.Do("click Start", "wait 8", "click Sell", "click OK");
        ContextualPopup popup = Play.Find<ContextualPopup>();
        Assert.False(popup.GetComponentInChildren<Button>().interactable);
        // Pressing OK disables the popup's button and fires Disappear. One second later the popup
        // is destroyed.
        Assert.Contains("Disappear", popup.GetComponent<Animator>().triggers);
        Play.Do("wait 1");
        // Unity's equality treats a destroyed object as null, so this checks destruction even
        // though the reference is still held.
        Assert.True(popup == null);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ContextualPopup>());

        Play.Do("wait 11", "click Refuse");
        // The popup shown after a refusal goes away by itself within 7 seconds, with no OK
        // pressed.
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<ContextualPopup>());
        Play.Do("wait 7");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ContextualPopup>());
    }
}
