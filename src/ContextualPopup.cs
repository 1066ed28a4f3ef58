/*
 * Shows a header and body text. Dismiss disables the popup's button and plays its Disappear
 * animation, and DestroyPopup removes the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContextualPopup : MonoBehaviour
{
  [SerializeField] private Text text;
  [SerializeField] private Text header;

  public void Init(string header, string context)
  {
    text.text = context;
    this.header.text = header;
  }

  public void Dismiss()
  {
    GetComponentInChildren<Button>().interactable = false;
    GetComponent<Animator>().SetTrigger("Disappear");
  }

  public void DestroyPopup()
  {
    Destroy(gameObject);
  }
}
