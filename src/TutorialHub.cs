/*
 * Singleton that collects its children, in order, as tutorial screens, with EventID as the current
 * step that NumberSelectorScript reads and advances.
 */
using UnityEngine;

public class TutorialHub : MonoBehaviour
{
    public static TutorialHub Instance;

    public GameObject[] tutorialScreens;

    public int EventID;

    // Use this for initialization
    void Start()
    {
        // -1 never matches step 1, so step-driven screen changes stay off.
        if (PlayerPrefs.HasKey("TutorialPassed"))
            EventID = -1;


        if (Instance == null)
        {
            Instance = this;
        }
        else Destroy(gameObject);

        // Destroy is deferred to the end of the frame, so a duplicate still builds its array.
        tutorialScreens = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            tutorialScreens[i] = transform.GetChild(i).gameObject;
        }
    }
}
