/*
 * Keeps one leaderboard object alive across scene loads, activates the Google Play Games platform
 * and signs the player in through Unity's Social API. Scores are reported only while signed in,
 * and the results are just logged. Showing the leaderboard first resubmits the stored high score.
 * When the player is not signed in, it retries the login instead.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Leaderboard : MonoBehaviour
{
	public static Leaderboard instance = null;

	private string androidLeaderboard = "YOUR_ANDROID_LEADERBOARD_ID";
	private string iosLeaderboard = "YOUR_IOS_LEADERBOARD_ID";

	void Start()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}

		TryToLogin();
	}

	void TryToLogin()
	{
		// recommended for debugging:
		PlayGamesPlatform.DebugLogEnabled = true;

		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
		
		LogIn();
	}

	public void LogIn()
	{
		// authenticate user:
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate((bool success) =>
			{
				if (success)
				{
					Debug.Log("Login Success");
				}
				else
				{
					Debug.Log("Login failed");
				}
			});
		}
	}

	public void OnShowLeaderBoard()
	{
		if (Social.localUser.authenticated)
		{		
			if (PlayerPrefs.HasKey("highscore"))
			{
				OnAddScoreToLeaderBoard(PlayerPrefs.GetInt("highscore"));
			}
		
			((PlayGamesPlatform) Social.Active).ShowLeaderboardUI(androidLeaderboard);
		}
		else
		{
			TryToLogin();
		}
	}

	public void OnAddScoreToLeaderBoard(int score)
	{
		if (Social.localUser.authenticated)
		{
			// Reports to the Android leaderboard ID. While signed out, the score is dropped.
			Social.ReportScore(score, androidLeaderboard, (bool success) =>
			{
				if (success)
				{
					Debug.Log("Update Score Success");
				}
				else
				{
					Debug.Log("Update Score Fail");
				}
					
			});
		}
	}
}
