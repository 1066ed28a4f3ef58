/*
 * Holds the shared day counter, balance and in-game clock. Update advances the clock unless
 * freezeTime is set. On any day but day 0, it marks the day over after 18:00 and blinks the clock.
 * StartNewDay charges rent, then either saves progress to PlayerPrefs or ends the game when the
 * balance is not positive. It also records the displayed day number as the high score and reports
 * it to Leaderboard.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;
    
    public int day;
    
    [SerializeField] private float money = 200;
    [SerializeField] public float time = 6;
    [SerializeField] private TextMesh moneyText;
    [SerializeField] private TextMesh timeText;
    /// <summary>
    /// Game hours per real second: 1/15 gives one hour per 15 seconds, so 6:00 to 18:00 takes 180
    /// seconds at normal time scale.
    /// </summary>
    [SerializeField] public float gameSpeed = 1f / 15f;

    [SerializeField] private Text DaySwitchingText1;
    [SerializeField] private Text DaySwitchingText2;

    [SerializeField] private GameObject DaySwitchingScreen;
    [SerializeField] private GameObject GameLost;
    
    public bool dayIsOver;
    public bool freezeTime;
    
    private void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Refreshes the balance text from the serialized default before any saved balance replaces
        // it.
        UpdateMoney(0);
        if (PlayerPrefs.HasKey("day"))
        {
            day = PlayerPrefs.GetInt("day");
            money = PlayerPrefs.GetFloat("money");
            // Days are counted from 0, so the screen shows day + 1.
            DaySwitchingText1.text = "DAY " + (day + 1);
            DaySwitchingText2.text = "Rent: -$50";
            moneyText.text = "Balance: $" + (int) (money);
        }
    }

    private void Update()
    {
        if (!freezeTime)
        {
            time += gameSpeed * Time.deltaTime;
        }
        if (time > 18 && day != 0)
        {
            dayIsOver = true;
        }
        // Once the day is over, the text alternates each second between empty and 18:00.
        timeText.text = dayIsOver ? ((int) Time.time % 2 == 0 ? String.Empty : "18:00") : UtililyFunctionsStatic.TimeString(time);
    }

    public void UpdateMoney(float change)
    {
        money += change;
        moneyText.text = "Balance: $" + (int)money;
    }

    public void StartNewDay()
    {
        day++;
        time = 6;
        UpdateMoney(-50);
        dayIsOver = false;
        DaySwitchingText1.text = "DAY " + (day + 1);
        // Rent is taken first, so a balance of 40 becomes -10 and ends the game. The save is
        // written only while the balance stays above zero.
        if (money > 0)
        {
            if (day == 1)
            {
                DaySwitchingText2.text = "Rent: $50\nYou are on your own now!";
            }
            else
            {
                DaySwitchingText2.text = "Rent: -$50";
            }

            DialogueManager.instance.RequestNewCustomer();
            DaySwitchingScreen.GetComponent<Animator>().SetBool("GameOver", false);
            PlayerPrefs.SetFloat("money", money);
            PlayerPrefs.SetInt("day", day);
        }
        else
        {
            DaySwitchingScreen.GetComponent<Animator>().SetBool("GameOver", true);
            DaySwitchingText2.text = "Rent: can't afford";
            GameLost.SetActive(true);
            PlayerPrefs.DeleteKey("day");
        }
        DaySwitchingScreen.GetComponent<Animator>().SetTrigger("Reset");

        // The high score stores the displayed day number and is replaced only by a larger one.
        if (PlayerPrefs.HasKey("highscore"))
        {
            if (PlayerPrefs.GetInt("highscore") < day + 1)
            {
                PlayerPrefs.SetInt("highscore", day + 1);
            }
        }
        else
        {
            PlayerPrefs.SetInt("highscore", day + 1);
        }
        
        Leaderboard.instance?.OnAddScoreToLeaderBoard(day + 1);
    }
}
