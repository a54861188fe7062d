/*
 * Panel with two buttons. Buy Coins raises a static event and then hides the panel, while Return
 * only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoCoinsPanelController : BaseMonoBehaviour
{
    [SerializeField]
    private Button buyCoinsButton;

    [SerializeField]
    private Button returnButton;

    public override void Init ()
    {
        base.Init ();

        buyCoinsButton.onClick.AddListener (() => {
            BuyCoinsButtonClickEvent ();
            Hide ();
        });

        returnButton.onClick.AddListener (() => {
            Hide ();
        });
    }

    public delegate void BuyCoinsButtonClickEventHandler ();

    /// <summary>
    /// The event starts with an empty handler, so raising it with no subscribers does not throw.
    /// Because it is static, listeners hear clicks from every instance.
    /// </summary>
    public static event BuyCoinsButtonClickEventHandler BuyCoinsButtonClickEvent = () => {
    };
}
