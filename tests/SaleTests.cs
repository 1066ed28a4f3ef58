/*
 * Serves customers at the counter: the quantity buttons, the Sell scoring shown in the popup, and
 * the random orders of later days. FinalOrderScoresEachLine forces an invalid ID through
 * DocumentsViewHost.instance, to show how each wrong line costs money. The random-order test
 * checks its rules on eight customers in a row.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SaleTests
{
    [Fact]
    public void FirstCustomerIsServedAndTheNextArrives()
    {
        Play.Fresh();
        string view = Play.Do("click Start", "wait 8");
        Assert.Contains("OrderText: Atenetine x2", view);
        Assert.Contains("Name0: Atenetine", view);
        // A third Plus0 does not raise the quantity past 2.
        Assert.Contains("Quantity0: 2", Play.Do("click Plus0", "click Plus0", "click Plus0"));
        Assert.Contains("Quantity0: 1", Play.Do("click Minus0"));
        // Minus1 on an untouched line changes nothing. Two Atenetine earn 16, so 200 becomes 216.
        view = Play.Do("click Plus0", "click Minus1", "click Sell");
        Assert.Contains("PopupText: Money made = 16", view);
        Assert.Contains("Balance: $216", view);
        Assert.Contains("Exit", Play.Find<ShipRandomizer>().GetComponent<Animator>().triggers);
        Assert.Contains(Play.Text("DialogueBox"), new[] { "Thank you! Have a good day!", "Geez it took you long.. but yeah thanks", "Good service here even though you don't talk much. I'll be back for refills!" });
        // Eleven seconds after the sale, the next customer has placed a new order.
        Assert.Contains("OrderText: Flutulosin x1", Play.Do("wait 11"));
    }

    [Fact]
    public void FinalOrderScoresEachLine()
    {
        Play.Fresh();
        // Selling with nothing chosen earns 0 and gets the complaint line.
        Assert.Contains("Money made = 0", Play.Do("click Start", "wait 8", "click Sell"));
        Assert.Equal("Mhmm that's not everything I've ordered! But meh, whatever, thanks..", Play.Text("DialogueBox"));
        Play.Do("wait 11");
        DocumentsViewHost.instance.validId = false;
        Assert.Contains("Flutulosin was sold to a person with invalid ID! Money made = -50", Play.Do("click Plus3", "click Sell"));
        // Penalties add up: 200, then 0, then -50, then -100 leave $50.
        string view = Play.Do("wait 11", "click Plus1", "click Plus1", "click Plus2", "click Sell");
        Assert.Contains("Citalomorphine was sold to a person with invalid prescription! Escitalokast was sold to an underaged person! Money made = -100", view);
        Assert.Contains("Balance: $50", view);
    }

    [Fact]
    public void LaterDaysOrderAtRandomByTheRules()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("day", 1);
        PlayerPrefs.SetFloat("money", 500);
        Play.Start();
        Play.Do("click Start", "wait 2");
        DialogueManager dialogue = DialogueManager.instance;
        DocumentsViewHost documents = DocumentsViewHost.instance;
        for (int customer = 0; customer < 8; customer++)
        {
            Play.Do("wait 11");
            string greeting = Play.Text("DialogueBox");
            var order = dialogue.order;
            // Each order has one or two distinct drugs, each bought once or twice, with at most
            // one drug that needs a prescription.
            Assert.InRange(order.Count, 1, 2);
            Assert.All(order, line => Assert.InRange(line.Item2, 1, 2));
            Assert.Equal(order.Count, order.Select(line => line.Item1.name).Distinct().Count());
            Assert.True(order.Count(line => line.Item1.prescription) <= 1);
            // When the greeting names a use, the first line must be a drug for it. A greeting that
            // mentions a prescription narrows the choice to prescription drugs.
            var matching = dialogue.drugsList.Where(d => greeting.Contains(d.usecase) && (!greeting.Contains("prescription") || d.prescription));
            if (matching.Any()) Assert.Contains(order[0].Item1, matching);
            // A prescription appears only when the order holds a prescription drug, and an ID only
            // when the order holds an age-limited drug.
            Assert.False(documents.hasPrescription && !order.Any(line => line.Item1.prescription));
            Assert.False(documents.hasID && !order.Any(line => line.Item1.adults18 || line.Item1.adults21));
            Assert.Equal(documents.IDExpirationDay >= dialogue.currentDateTime, documents.validId);
            Assert.Equal(UtililyFunctionsStatic.DateToString(documents.IDBirthDay), documents.IDBirthDate.text);
            // Only one direction is checked: a name mismatch or an expiry before today must make
            // the prescription invalid.
            if (documents.PrescriptionName.text != documents.IDName.text || documents.PrescriptionExpirationDay < dialogue.currentDateTime) Assert.False(documents.validPrescription);

            // Refusing leaves the balance at 500 and never gets the thank-you line.
            Play.Do("click Refuse");
            Assert.Contains("Order complete!", Play.Do());
            Assert.Contains("Balance: $500", Play.Do());
            Assert.DoesNotContain(Play.Text("DialogueBox"), new[] { "Thank you! Have a good day!" });
        }
    }
}
