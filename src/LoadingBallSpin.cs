/*
 * Rotates one degree per frame about the forward axis, so speed follows frame rate.
 */
using UnityEngine;

public class LoadingBallSpin : MonoBehaviour
{
  void Update()
  {
    transform.Rotate(Vector3.forward, -1);
  }
}
