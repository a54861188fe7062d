using UnityEngine;

/// <summary>
/// Trigger volume that raises a static event when an object on the Player layer enters it.
/// </summary>
public class OutOfBoundsDetector : BaseMonoBehaviour
{
    #region DELEGATES

    public delegate void OutOfBoundsCollisionEventHandler();

    #endregion DELEGATES

    #region DELEGATE_INSTANCES

    /// <summary>
    /// Starts with an empty handler so raising it never needs a null check.
    /// </summary>
    public static event OutOfBoundsCollisionEventHandler OutOfBoundsCollisionEvent = delegate { };

    #endregion DELEGATE_INSTANCES

    #region PRIVATE_METHODS

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer != (int) CollisionLayer.Player)
        {
            return;
        }

        OutOfBoundsCollisionEvent();
    }

    #endregion PRIVATE_METHODS
}
