/*
 * Shows or hides a help view and freezes the game clock while it is visible.
 */
using UnityEngine;

public class HelpButton : MonoBehaviour
{
    [SerializeField] private GameObject _toToggleView;

    public void ToggleView()
    {
        _toToggleView.SetActive(!_toToggleView.active);
        GameManager.instance.freezeTime = _toToggleView.active;
    }
}
