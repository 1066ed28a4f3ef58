/*
 * Drives the menu from action strings: performAction shows or hides the how-to panel, toggles
 * post-processing, steps the volume, loads scenes, quits, counts taps and opens the leaderboard.
 * Only the first instance to run Start becomes the static instance and restores saved volume and
 * PostFX from PlayerPrefs. setVolume is the single path that applies a volume to the
 * AudioListener, saves it and relabels the volume button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.PostProcessing;

public class MenuController : MonoBehaviour
{
    public static MenuController instance;
    private int volume = 100;  //Volume in %
    bool PostFx;
    public Button volumeButton;
    public Button postfxButton;
    public GameObject howtoplay;
    public GameObject pauseScreen;
    public GameObject LoadLevelScreen;
    public int noAds;

    public int getVolume()
    {
        return volume;
    }
    public void setVolume(int volume)
    {
        // Negative values wrap to 100, so repeated "Volume" presses (minus 25 each) cycle 100, 75,
        // 50, 25, 0, then -25 becomes 100.
        if (volume < 0)
        {
            volume = 100;
        }
        this.volume = volume;
        AudioListener.volume = (float)volume / 100.0f;
        PlayerPrefs.SetInt("volume", volume);

        // Needs volumeButton with a Text on its first child; Start checks for the button, but the
        // "Volume" action does not.
        volumeButton.transform.GetChild(0).GetComponent<Text>().text = "Volume: " + volume;
    }

    void Start()
    {
        // Later instances skip all setup and keep running; they are not destroyed.
        if (instance == null)
        {
            instance = this;

            if (PlayerPrefs.HasKey("volume") && volumeButton != null)
            {
                setVolume(PlayerPrefs.GetInt("volume"));
                // Time scale is reset only when a saved volume exists and a volume button is
                // assigned.
                Time.timeScale = 1.0f;
            }
            if (PlayerPrefs.HasKey("postfx"))
            {
                PostFx = PlayerPrefs.GetInt("postfx") == 1;
            }
            if (postfxButton != null) postfxButton.GetComponentInChildren<Text>().text = "PostFX: " + (PostFx ? "on" : "off");
            // Without a saved "postfx" key PostFx stays false, so effects start off; needs a main
            // camera with PostProcessingBehaviour.
            Camera.main.GetComponent<PostProcessingBehaviour>().enabled = PostFx;
        }
    }

    public void performAction(string action)
    {
        switch (action)
        {
            case "HowTo":
                howtoplay.GetComponent<Animator>().SetTrigger("Appear");
                break;
            case "HowToBack":
                howtoplay.GetComponent<Animator>().SetTrigger("Disappear");
                break;

            case "PostFX":
                PostFx = !PostFx;
                PlayerPrefs.SetInt("postfx", PostFx ? 1 : 0);
                postfxButton.GetComponentInChildren<Text>().text = "PostFX: " + (PostFx ? "on" : "off");
                Camera.main.GetComponent<PostProcessingBehaviour>().enabled = PostFx;
                break;

            case "Start":
                LoadLevelScreen.GetComponent<Animator>().SetTrigger("Run");
                // Scene 1 loads one second later, giving the "Run" animation time to play.
                StartCoroutine(runSceneDelayed(1, 1));
                break;
            case "Menu":
                // GameManager coroutines are stopped before scene 0 reloads.
                GameManager.instance.StopAllCoroutines();
                SceneManager.LoadScene(0);

                break;
            case "Volume":
                setVolume(volume - 25);
                break;
            case "Exit":
                Application.Quit();
                break;
            case "Pause":
                break;
            case "NoAds":
                // The counter is never reset, so from the sixth press on, every press writes 0 to
                // "NoAds".
                noAds++;

                if (noAds > 5){
                    PlayerPrefs.SetInt("NoAds", 0);
                }

                break;
            case "Leaderboard":
                if (Leaderboard.instance != null)
                    Leaderboard.instance.OnShowLeaderBoard();
                break;
        }



    }

    IEnumerator runSceneDelayed(float delay, int sceneID)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(sceneID);
        yield return null;
    }

    private void OnDestroy()
    {
    }

    #region Debug

    /// <summary>
    /// Runnable from the Inspector context menu; wipes every saved key, including volume, postfx
    /// and tutorial flags.
    /// </summary>
    [ContextMenu("ClearPlayerPrefs")]
    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    #endregion
}
