/*
 * Raises a static event carrying the other object when something on the Collectable layer enters
 * this trigger; other layers are ignored.
 */
using UnityEngine;

public class VehicleCollisionBehaviour : MonoBehaviour {
  public delegate void VehicleTriggerEnterEventHandler(GameObject obj);
  /// <summary>
  /// The empty default handler means the event can be invoked with no subscribers without a null
  /// check.
  /// </summary>
  public static event VehicleTriggerEnterEventHandler VehicleTriggerEnterEvent = delegate(GameObject obj) { };
  
  private void OnTriggerEnter(Collider collider) {
    if (collider.gameObject.layer == (int) CollisionLayer.Collectable) {
      VehicleTriggerEnterEvent(collider.gameObject);
    }
  }
}
