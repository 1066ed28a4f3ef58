/*
 * One-time overlay per screen type: OnEnable destroys it if its PlayerPrefs flag exists, and
 * Dismiss sets the flag, destroys it and resumes time.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	[SerializeField]
	private TutorialScreen _currentScreen;

	enum TutorialScreen
	{
		REGISTY, DOCUMENTS
	}

	private void OnEnable()
	{
        // Keys are "tutorial0" for REGISTY and "tutorial1" for DOCUMENTS.
        if(PlayerPrefs.HasKey("tutorial" + (int)_currentScreen))
        {
            Debug.Log("Tutorial Already Viewed");
            Destroy(gameObject);
        }
    }

	private void Update()
	{
		// Keeps draining the game timer; with timeScale 0, deltaTime is 0 and nothing drains.
		GameManager.instance.time -= GameManager.instance.gameSpeed * Time.deltaTime;
	}

	public void Dismiss()
	{
		PlayerPrefs.SetInt("tutorial" + (int)_currentScreen, 1);
		Destroy(gameObject);
		Time.timeScale = 1;
	}
}
