/*
 * Tilts the camera around its starting rotation by how far the pointer has moved since a single
 * touch began. When no drag is active, it eases back to the starting rotation.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
  [SerializeField] private float MaxXTilt = 2f;
  [SerializeField] private float MaxYTilt = 2f;

  [SerializeField] private Vector3 initialRotation;
  /// <summary>
  /// Negative infinity marks that no drag is active. Update checks for this with x &gt;= 0.
  /// </summary>
  [SerializeField] private Vector3 lastPoint = Vector3.negativeInfinity;
  [SerializeField] private float bounceBackCounter = 0f;
  [SerializeField] private float fullTilt;

  void Start()
  {
    initialRotation = transform.rotation.eulerAngles;
    fullTilt = Screen.height;
  }

  void Update()
  {
    if (Input.touchCount == 0)
    {
      lastPoint = Vector3.negativeInfinity;
    }
    if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
    {
      lastPoint = Input.touches[0].position;
      bounceBackCounter = 0f;
    }
    if (lastPoint.x >= 0)
    {
      Vector3 delta = lastPoint - Input.mousePosition;
      // The offset is divided by the screen height and mapped to a 0..1 Lerp factor. For example,
      // a drag up by half the screen height gives delta.y/h = -0.5 and t = 0.25, so the x angle
      // becomes initial - MaxYTilt/2. Lerp clamps t, so drags of a full height or more stop at the
      // limit.
      transform.rotation = Quaternion.Euler(
          Mathf.Lerp(initialRotation.x - MaxYTilt, initialRotation.x + MaxYTilt, (delta.y / fullTilt + 1) / 2),
          Mathf.Lerp(initialRotation.y - MaxXTilt, initialRotation.y + MaxXTilt, (delta.x / fullTilt + 1) / 2),
          initialRotation.z
          );
    }
    else
    {
      bounceBackCounter += Time.deltaTime;
      // The counter grows with elapsed time and serves as the Lerp factor, so the return speeds up
      // and reaches the start rotation once a second has gone by.
      transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(initialRotation), bounceBackCounter);
    }
  }
}
