/*
 * Turns clicks on the game-over screen's replay and return buttons into static events. Other code
 * reacts by subscribing to those events, and Init must run first so the buttons are wired.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreenController : BaseMonoBehaviour
{
    public delegate void ReplayButtonClickEventHandler();
    /// <summary>
    /// Starts with a no-op handler, so Invoke never hits a null delegate while nothing has
    /// subscribed.
    /// </summary>
    public static event ReplayButtonClickEventHandler ReplayButtonClickEvent =
        () => { };

    public delegate void ReturnButtonClickEventHandler();
    public static event ReturnButtonClickEventHandler ReturnButtonClickEvent =
        () => { };

    [Header("GameOverScreenController")]
    [SerializeField] protected Button replayButton;
    [SerializeField] protected Button returnButton;

    public override void Init()
    {
        base.Init();

        replayButton.onClick.AddListener(() => { ReplayButtonClickEvent.Invoke(); });
        returnButton.onClick.AddListener(() => { ReturnButtonClickEvent.Invoke(); });
    }
}
