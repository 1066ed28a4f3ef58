/*
 * Holds an AppID string set in the Inspector; Start does nothing with it.
 */
using UnityEngine;

public class AppsFlyerApi : MonoBehaviour
{
    public string AppID;

    void Start()
    {
    }
}
