/*
 * Init hooks the try-again button to the static TryAgainButtonClickEvent; the event starts with an
 * empty handler, so invoking it with no subscribers does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoConnectionScreenController : BaseMonoBehaviour
{
    public delegate void TryAgainButtonClickEventHandler();
    public static event TryAgainButtonClickEventHandler TryAgainButtonClickEvent =
        () => { };

    [Header("NoConnectionScreenController")]
    [SerializeField] Button tryAgainButton;

    public override void Init()
    {
        base.Init();

        tryAgainButton.onClick.AddListener(() => { TryAgainButtonClickEvent.Invoke(); });
    }
}
