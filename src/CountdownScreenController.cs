using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Race screen with a countdown: continue and return clicks are forwarded as static events, one
/// pair per screen type T, and Show(int) shows the seconds left.
/// </summary>
public class CountdownScreenController<T> : BaseMonoBehaviour
{
    public delegate void ContinueButtonClickEventHandler();
    public static event ContinueButtonClickEventHandler ContinueButtonClickEvent =
        () => { };

    public delegate void ReturnButtonClickEventHandler();
    public static event ReturnButtonClickEventHandler ReturnButtonClickEvent =
        () => { };

    [Header("CountdownScreenController")]
    [SerializeField] Button continueButton;
    [SerializeField] Button returnButton;
    [SerializeField] Text countdownText;

    public override void Init()
    {
        base.Init();

        continueButton.onClick.AddListener(() => { ContinueButtonClickEvent.Invoke(); });
        returnButton.onClick.AddListener(() => { ReturnButtonClickEvent.Invoke(); });
    }

    public void Show(int count)
    {
        countdownText.text = count.ToString();
    }
}

public class NoTimeScreenController : CountdownScreenController<NoTimeScreenController>
{
}

public class PlayerFellScreenController : CountdownScreenController<PlayerFellScreenController>
{
}
