using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns a pointer's move across the panel, from down to up, into a swipe along its longer axis.
/// </summary>
public class SwipePanelController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public delegate void SwipeEventHandler(Direction direction);
    public static event SwipeEventHandler SwipeEvent = (direction) => { };

    public float minSwipeDistance = 50.0f;

    Vector2 pointerDownPosition;

    public void OnPointerDown(PointerEventData eventData)
    {
        pointerDownPosition = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Vector2 delta = eventData.position - pointerDownPosition;

        // A shorter move is a tap, not a swipe.
        if (delta.magnitude < minSwipeDistance) return;

        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
        {
            SwipeEvent(delta.x < 0 ? Direction.Left : Direction.Right);
        }
        else
        {
            SwipeEvent(delta.y < 0 ? Direction.Down : Direction.Up);
        }
    }
}
