/*
 * Slides the object in with DOTween when it is enabled and moves it out when it is disabled, along
 * the chosen direction. Awake records the starting local position. OnEnable shifts the object by
 * distance toward the side named by direction and tweens it back to that starting x or y, while
 * OnDisable tweens it toward a fixed local coordinate of plus or minus distance.
 */
using UnityEngine;
using DG.Tweening;

public class PositionPanelBehaviour : MonoBehaviour
{
    #region Inspector Variables

    [SerializeField] Direction direction;

    /// <summary>
    /// Local position captured in Awake; every enable slides the object back to it.
    /// </summary>
    Vector2 initialPosition;

    [Header("MovePanelController")]

    [SerializeField] float time = .3f;

    [SerializeField] Ease ease = Ease.InOutQuart;

    [SerializeField] int distance = 200;

    #endregion

    #region Methods

    void Awake()
    {
        initialPosition = transform.localPosition;
    }

    void OnEnable()
    {
        switch (direction)
        {
            case Direction.Left:
                // The offset is taken from the current position, not from initialPosition. For
                // example, x 50 with distance 200 starts at -150 and moves back to the x recorded
                // in Awake.
                transform.localPosition = new Vector3(transform.localPosition.x - distance, transform.localPosition.y, transform.localPosition.z);
                transform.DOLocalMoveX(initialPosition.x, time).SetEase(ease);
                break;

            case Direction.Right:
                transform.localPosition = new Vector3(transform.localPosition.x + distance, transform.localPosition.y, transform.localPosition.z);
                transform.DOLocalMoveX(initialPosition.x, time).SetEase(ease);
                break;

            case Direction.Up:
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + distance, transform.localPosition.z);
                transform.DOLocalMoveY(initialPosition.y, time).SetEase(ease);
                break;

            case Direction.Down:
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - distance, transform.localPosition.z);
                transform.DOLocalMoveY(initialPosition.y, time).SetEase(ease);
                break;
        }
    }

    void OnDisable()
    {

        switch (direction)
        {
            case Direction.Left:
                // Targets the absolute local x of -distance, not an offset from the start. With
                // distance 200 the target is x = -200.
                transform.DOLocalMoveX(-distance, time).SetEase(ease);
                break;

            case Direction.Right:
                transform.DOLocalMoveX(distance, time).SetEase(ease);
                break;

            case Direction.Up:
                // Up targets the absolute local y equal to distance.
                transform.DOLocalMoveY(distance, time).SetEase(ease);
                break;

            case Direction.Down:
                transform.DOLocalMoveY(-distance, time).SetEase(ease);
                break;
        }
    }

    #endregion
}
