/*
 * UI panel whose login button raises a static, parameterless event and whose label shows the prize
 * coins. Init must run before clicks reach the event. Show(prize) both shows the panel and writes
 * text such as "50 coins".
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookLoginPanelController : BaseMonoBehaviour
{
    private const string COINS_TEXT = " coins";

	public delegate void FacebookLoginButtonClickEventHandler();
	/// <summary>
	/// Starting with an empty delegate means invoking the event with no subscribers does not throw.
	/// </summary>
	public static event FacebookLoginButtonClickEventHandler FacebookLoginButtonClickEvent = delegate {};

    [Header("FacebookLoginPanelController")]
    [SerializeField]
    private Button   facebookLoginButton;
    [SerializeField]
    private Text     facebookLoginPrizeText;

    //--------------------------------------
    // INITIALIZE
    //--------------------------------------   

    public override void Init()
    {
        base.Init();

        this.facebookLoginButton.onClick.AddListener(() =>
        {
            FacebookLoginButtonClickEvent();
        });
    }

    public void Show(CatalogPrize prize)
    {
        base.Show();

        this.facebookLoginPrizeText.text = prize.bundledCoins + COINS_TEXT;
    }
}
