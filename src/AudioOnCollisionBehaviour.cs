/*
 * Calls the inherited Play whenever any trigger or physical collision starts on this object.
 */
using UnityEngine;

public class AudioOnCollisionBehaviour : AudioSourceController {
  private void OnTriggerEnter(Collider collider) {
    Play();
  }

  private void OnCollisionEnter(Collision collision) {
    Play();
  }
}
