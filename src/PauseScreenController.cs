/*
 * Init hooks the pause screen's continue, settings, exit and reset buttons each to its own static
 * event, so listeners subscribe to the class rather than to an instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScreenController : BaseMonoBehaviour
{
    public delegate void ContinueButtonClickEventHandler();
    /// <summary>
    /// Every event here starts with an empty handler, so invoking one with no subscribers does
    /// nothing instead of throwing a null reference.
    /// </summary>
    public static event ContinueButtonClickEventHandler ContinueButtonClickEvent =
        () => { };

    public delegate void SettingsButtonClickEventHandler();
    public static event SettingsButtonClickEventHandler SettingsButtonClickEvent =
        () => { };

    public delegate void ExitButtonClickEventHandler();
    public static event ExitButtonClickEventHandler ExitButtonClickEvent =
        () => { };

    public delegate void ResetButtonClickEventHandler();
    public static event ResetButtonClickEventHandler ResetButtonClickEvent =
        () => { };

    [Header("PauseScreenController")]
    [SerializeField] Button continueButton;
    [SerializeField] Button settingsButton;
    [SerializeField] Button exitButton;
    [SerializeField] Button resetButton;

    public override void Init()
    {
        base.Init();

        // Listeners are added, not replaced, so calling Init twice makes each click raise its
        // event twice.
        continueButton.onClick.AddListener(() => { ContinueButtonClickEvent.Invoke(); });
        settingsButton.onClick.AddListener(() => { SettingsButtonClickEvent.Invoke(); });
        exitButton.onClick.AddListener(() => { ExitButtonClickEvent.Invoke(); });
        resetButton.onClick.AddListener(() => { ResetButtonClickEvent.Invoke(); });
    }
}
