/*
 * Plays optional hover and press sounds for a UI element from the audio pool, and a missing clip
 * means silence for that event. Sounds play at the main camera unless playAtLocation is set. In
 * that case they are placed at the element and made fully 3D.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonInteractionAudio : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler
{
  [SerializeField]
  private bool playAtLocation = false;

  [SerializeField]
  AudioClip onHoverSound;

  [SerializeField]
  AudioClip onClickSound;

  public void OnPointerEnter(PointerEventData ped)
  {
    if (onHoverSound == null)
      return;

    Vector3 position = Camera.main.transform.position;
    if (playAtLocation)
      position = gameObject.transform.position;

    var src = LSPool.instance.SpawnAudio(onHoverSound, position);
    // Fully 3D with a 1 to 4 distance range, so the sound attenuates between 1 and 4 units from
    // the element; this is skipped if the pool returns no source.
    if (playAtLocation && src != null)
    {
      src.spatialBlend = 1.0f;
      src.minDistance = 1.0f;
      src.maxDistance = 4.0f;
    }
  }

  public void OnPointerDown(PointerEventData ped)
  {
    if (onClickSound == null)
      return;

    Vector3 position = Camera.main.transform.position;
    if (playAtLocation)
      position = gameObject.transform.position;

    var src = LSPool.instance.SpawnAudio(onClickSound, position);

    if (playAtLocation && src != null)
    {
      src.spatialBlend = 1.0f;
      src.minDistance = 1.0f;
      src.maxDistance = 4.0f;
    }
  }
}
