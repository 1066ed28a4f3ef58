/*
 * Plays whole game days through the Play driver and checks what PlayerPrefs keeps between runs.
 * SavedRun seeds a save at a given day and money, with both tutorial keys set to 1, and then
 * restarts. The tutorial test and the help test start from an empty store instead. Every test
 * first clears the shared global PlayerPrefs store. Assertions read the text returned by Play.Do,
 * singletons such as GameManager.instance, and saved keys. Several tests call Play.Start again to
 * check that a restart reads the saved state back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DayTests
{
    private static void SavedRun(int day, float money)
    {
        // Clearing first keeps keys left by an earlier test, such as highscore or TutorialPassed,
        // out of this run.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("day", day);
        PlayerPrefs.SetFloat("money", money);
        PlayerPrefs.SetInt("tutorial0", 1);
        PlayerPrefs.SetInt("tutorial1", 1);
        // The keys are written before the start, so the game finds them when it loads.
        Play.Start();
    }

    [Fact]
    public void TutorialDayIsPlayedToTheSecondDay()
    {
        Play.Fresh();
        // Each step finishes on the next tutorial text, so a stuck or skipped step fails at the
        // step where it happens.
        Assert.Contains("TutorialText0", Play.Do("click Start", "wait 8", "click TutorialOK"));
        Assert.Contains("TutorialText1", Play.Do("click Plus0", "click Plus0"));
        Assert.Contains("TutorialText3", Play.Do("click Sell", "wait 11", "click Documents", "click TutorialOK"));
        Assert.Contains("TutorialText5", Play.Do("click CheckID", "click Back"));
        Assert.Contains("TutorialText8", Play.Do("click Plus3", "click Sell", "wait 11", "click Documents", "click CheckID"));
        Assert.Contains("TutorialText10", Play.Do("click Medication2", "click IDBirthDate", "click Next"));
        Assert.Contains("TutorialText11", Play.Do("click CheckPrescription"));
        string view = Play.Do("click Medication1", "click PrescriptionMissing", "wait 4");
        Assert.Contains("DayText: DAY 2", view);
        Assert.Contains("Balance: $176", view);
        Assert.DoesNotContain("TutorialText", view);
        Assert.True(PlayerPrefs.HasKey("TutorialPassed"));
        // Reaching day 2 at the end of the tutorial stores 2 as the highscore.
        Assert.Equal(2, PlayerPrefs.GetInt("highscore"));

        // A restart after TutorialPassed is saved must resume on day 2, with TutorialHub's EventID
        // at -1.
        Play.Start();
        Play.Do("click Start", "wait 1.5");
        Assert.Equal(-1, TutorialHub.Instance.EventID);
        Assert.Contains("DayText: DAY 2", Play.Do());
    }

    [Fact]
    public void DayEndsTakesRentSavesAndIsRestored()
    {
        SavedRun(1, 100);
        PlayerPrefs.SetInt("highscore", 10);
        Assert.Contains("Clock: 06:0", Play.Do("click Start", "wait 1.1"));
        Play.Do("wait 15");
        // After 1.1 plus 15 waited seconds, the clock stands at 7.00 within 0.01.
        Assert.InRange(GameManager.instance.time, 6.99f, 7.01f);
        // Jumping the clock to 17.95 lets two seconds of waiting pass 18.00 and close the day,
        // without playing the hours in between.
        GameManager.instance.time = 17.95f;
        Play.Do("wait 2");
        Assert.True(GameManager.instance.dayIsOver);
        // The Clock label shows either 18:00 or nothing at closing, so both are accepted.
        Assert.Contains(Object.FindObjectsOfType<TextMesh>().First(t => t.name == "Clock").text, new[] { "18:00", "" });

        string view = null;
        // Play.Output captures what the game prints to the console, which includes the score
        // upload during the day switch.
        Assert.Contains("Update Score Success", Play.Output(() => view = Play.Do("click Refuse", "wait 4")));
        // The stored day is one behind the day shown: the run saved as 1 plays day 2, and ending
        // it shows DAY 3 while the day key becomes 2.
        Assert.Contains("DayText: DAY 3", view);
        // Money goes from 100 to 50 across the switch. The next test shows that a balance of
        // exactly 50 ends the game instead.
        Assert.Contains("Balance: $50", view);
        Assert.Contains("Clock: 06:0", view);
        Assert.Equal(2, PlayerPrefs.GetInt("day"));
        // Day 2 is below the saved highscore of 10, so the highscore is left unchanged.
        Assert.Equal(10, PlayerPrefs.GetInt("highscore"));
        Assert.Contains("Reset", Object.FindObjectsOfType<Animator>().First(a => a.name == "DaySwitchingScreen").triggers);

        Play.Start();
        view = Play.Do("click Start", "wait 1.1");
        Assert.Contains("DayText: DAY 3", view);
        Assert.Contains("Balance: $50", view);
    }

    [Fact]
    public void RentOfTheLastFiftyLosesTheGame()
    {
        SavedRun(1, 50);
        Play.Do("click Start", "wait 11");
        GameManager.instance.time = 18.5f;
        string view = Play.Do("wait 0.1", "click Refuse", "wait 4");
        Assert.Contains("GameOverText: GAME OVER", view);
        Assert.Contains("RentText: Rent: can't afford", view);
        // Losing deletes the day key, so the next start has no saved run to resume.
        Assert.False(PlayerPrefs.HasKey("day"));
    }

    [Fact]
    public void HelpAndTutorialPanelsHoldTheClock()
    {
        Play.Fresh();
        Play.Do("click Start", "wait 2");
        float before = GameManager.instance.time;
        Assert.Contains("HelpText", Play.Do("click Help", "wait 3"));
        // The times must be exactly equal, because the clock may not advance at all while the help
        // panel is open.
        Assert.Equal(before, GameManager.instance.time);
        Assert.DoesNotContain("HelpText", Play.Do("click Help", "wait 1"));
        Assert.True(GameManager.instance.time > before);

        // On a fresh profile the registry tutorial appears by itself, and while it is shown the
        // clock stays within 0.001.
        Assert.Contains("RegistryTutorialText", Play.Do("wait 6"));
        before = GameManager.instance.time;
        Play.Do("wait 2");
        Assert.InRange(GameManager.instance.time, before - 0.001f, before + 0.001f);
        Play.Do("click TutorialOK", "click Refuse", "wait 11");
        Assert.True(DialogueManager.instance.registyView.activeSelf);
        Assert.DoesNotContain("RegistryTutorialText", Play.Do());
        Assert.True(GameManager.instance.time > before + 0.5f);
    }
}
