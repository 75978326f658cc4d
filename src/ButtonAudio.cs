/*
 * Plays shared accepted and denied button sounds from the audio pool at the main camera, through a
 * static instance set in Awake, passing a random 0.8 to 1.1 value each call.
 */
using UnityEngine;

public class ButtonAudio : MonoBehaviour
{
  private static ButtonAudio instance;

  public static ButtonAudio Instance
  {
    get
    {
      return instance;
    }
  }

  [SerializeField]
  AudioClip acceptedSound;
  [SerializeField]
  AudioClip deniedSound;

  private void Awake()
  {
    instance = this;
  }

  public void PlayAccepted()
  {
    LSPool.instance.SpawnAudio(acceptedSound, Camera.main.transform.position, null, Random.Range(0.8f, 1.1f));
  }

  public void PlayDenied()
  {
    LSPool.instance.SpawnAudio(deniedSound, Camera.main.transform.position, null, Random.Range(0.8f, 1.1f));
  }
}
