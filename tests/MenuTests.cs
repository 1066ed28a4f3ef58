/*
 * Drives the start menu: the settings buttons saved in PlayerPrefs and restored on restart, the
 * round trip to the menu that replaces the game, and quitting.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SettingsAreSavedRestoredAndVolumeWraps()
    {
        Play.Fresh();
        // On a fresh profile, one Volume click gives 75, and AudioListener.volume follows as 0.75.
        string view = Play.Do("click Volume", "click PostFX");
        Assert.Contains("Volume: 75", view);
        Assert.Contains("PostFX: on", view);
        Assert.Equal(0.75f, AudioListener.volume);

        Play.Start();
        view = Play.Do();
        Assert.Contains("Volume: 75", view);
        Assert.Contains("PostFX: on", view);
        Assert.True(Camera.main.GetComponent<PostProcessingBehaviour>().enabled);

        // Each click lowers the volume by 25: from 75, three clicks reach 0. The fourth click
        // wraps to 100.
        Assert.Contains("Volume: 0", Play.Do("click Volume", "click Volume", "click Volume"));
        Assert.Contains("Volume: 100", Play.Do("click Volume"));
        Assert.Equal(1f, AudioListener.volume);

        // Five NoAds clicks still leave no NoAds key, and the sixth writes it.
        Play.Do("click NoAds", "click NoAds", "click NoAds", "click NoAds", "click NoAds");
        Assert.False(PlayerPrefs.HasKey("NoAds"));
        Play.Do("click NoAds");
        Assert.True(PlayerPrefs.HasKey("NoAds"));

        Play.Do("menu MenuController ClearPlayerPrefs");
        Assert.False(PlayerPrefs.HasKey("volume"));
    }

    [Fact]
    public void StartMenuAndStartAgainGiveAWorkingGame()
    {
        Play.Fresh();
        string view = Play.Do("click HowTo", "click HowToBack", "click Start", "wait 1.5");
        Assert.Contains("Balance: $200", view);
        Assert.Contains("Clock: 06:0", view);
        Assert.Contains("Date: 24.10.2077", view);
        DialogueManager first = DialogueManager.instance;
        Assert.Contains("DialogueBox: Hello", Play.Do("wait 3"));

        Play.Do("click Menu");
        // Going back to the menu destroys the old DialogueManager, which Unity's equality reports
        // as null.
        Assert.True(first == null);
        Assert.NotNull(Play.Find<MenuController>());

        view = Play.Do("click Start", "wait 8");
        // Starting again creates a new DialogueManager, and its first order is the same Atenetine
        // x2.
        Assert.False(DialogueManager.instance == null);
        Assert.Contains("OrderText: Atenetine x2", view);
        Assert.False(Application.quitRequested);
        Play.Do("click Menu", "click Exit");
        Assert.True(Application.quitRequested);
    }
}
