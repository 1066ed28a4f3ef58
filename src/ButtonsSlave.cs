/*
 * Passes a click on this object's Button to the InspectionOverlay that was found once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonsSlave : MonoBehaviour
{
  private InspectionOverlay _inspectionOverlay;

  void Start()
  {
    _inspectionOverlay = FindObjectOfType<InspectionOverlay>();
  }

  public void RegisterClick()
  {
    _inspectionOverlay.RegisterButtonPressed(gameObject.GetComponent<Button>());
  }
}
