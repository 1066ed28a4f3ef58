/*
 * Keeps an integer that increase and decrease clamp to [minNumber, maxNumber] and then show on a
 * child Text. SetNumber, SetMin and SetMax neither clamp nor refresh the text. An increase that
 * reaches 2 also advances TutorialHub from step 1 to step 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberSelectorScript : MonoBehaviour
{
    private Text numberText;

    private int number;

    [SerializeField]
    private int minNumber = 0;

    [SerializeField]
    private int maxNumber = 2;

    // Use this for initialization
    void Start()
    {
        numberText = GetComponentInChildren<Text>();
    }

    public int GetNumber()
    {
        return number;
    }

    public void SetNumber(int number)
    {
        this.number = number;
    }

    public void SetMax(int max)
    {
        maxNumber = max;
    }

    public void SetMin(int min)
    {
        minNumber = min;
    }

    public void IncreaseNumber()
    {
        number++;

        // Checked before clamping, so with maxNumber 1 the value briefly hits 2 and still advances
        // the tutorial: screen 0 hides, screen 1 shows, EventID becomes 2.
        if(number == 2)
            if (TutorialHub.Instance?.EventID == 1)
            {
                TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID - 1].SetActive(false);
                TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID].SetActive(true);
                TutorialHub.Instance.EventID++;
            }
                

        if (number > maxNumber)
        {
            number = maxNumber;
        }
        RunGUIUpdate();
    }

    public void DecreaseNumber()
    {
        number--;

        if (number < minNumber)
        {
            number = minNumber;
        }
        RunGUIUpdate();
    }

    public void RunGUIUpdate()
    {
        // numberText is found in Start, so calling this before Start fails.
        numberText.text = string.Empty + number;
    }
}
