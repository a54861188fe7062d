/*
 * Base for objects shown and hidden by toggling their active state; subclasses can override Init,
 * Show and Hide.
 */
using UnityEngine;

public class BaseMonoBehaviour : MonoBehaviour {
  public virtual void Init() {
    // Activating once before deactivating lets Unity run the object's first-activation callbacks,
    // while still leaving it hidden after Init.
    gameObject.SetActive(true);
    gameObject.SetActive(false);
  }

  public virtual void Show() {
    gameObject.SetActive(true);
  }

  public virtual void Hide() {
    gameObject.SetActive(false);
  }
}
