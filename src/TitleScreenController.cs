/*
 * Title screen that initializes its player and Facebook login panels, raises a static event for
 * each of its five buttons, and on Show passes the user and coins to the player panel. The login
 * panel is hidden when the user already has a Facebook id; otherwise it is shown with the
 * catalog's FacebookConnect prize.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleScreenController : BaseMonoBehaviour
{
	public static event PlayButtonClickEventHandler PlayButtonClickEvent = () => {};

	public static event SettingsButtonClickEventHandler SettingsButtonClickEvent = () => {};

	public static event RateUsButtonClickEventHandler RateUsButtonClickEvent = () => {};

	public static event FacebookButtonClickEventHandler FacebookButtonClickEvent = () => {};

	public static event FreeCoinsButtonButtonClickEventHandler FreeCoinsButtonButtonClickEvent = () => {};

	[Header("TitleScreenController")]
	[SerializeField]
	private PlayerPanelController playerPanelController;

	[SerializeField]
	private FacebookLoginPanelController facebookLoginPanelController;

	[SerializeField]
	private Button playButton;

	[SerializeField]
	private Button settingsButton;

	[SerializeField]
	private Button rateUsButton;

	[SerializeField]
	private Button facebookButton;

	[SerializeField]
	private Button freeCoinsButton;

	private Catalog catalog;

	public override void Init()
	{
		base.Init();
		
		// The child panels are initialized here, so this Init must run before Show uses them.
		playerPanelController.Init();
		facebookLoginPanelController.Init();

		playButton.onClick.AddListener(() => { PlayButtonClickEvent(); });
		settingsButton.onClick.AddListener(() => { SettingsButtonClickEvent(); });
		rateUsButton.onClick.AddListener(() => { RateUsButtonClickEvent(); });
		facebookButton.onClick.AddListener(() => { FacebookButtonClickEvent(); });
		freeCoinsButton.onClick.AddListener(() => { FreeCoinsButtonButtonClickEvent(); });
	}

	public void Show(Catalog catalog, Player player)
	{
        // Skipping base.Show when already active lets Show refresh the content of a screen that is
        // already visible.
        if (!gameObject.activeInHierarchy)
        {
		    base.Show();
        }

		// Stored before ShowFacebookLoginPanel, which reads it for the prize lookup; later direct
		// calls reuse the last catalog shown.
		this.catalog = catalog;

		ShowFacebookLoginPanel(player.user);

		playerPanelController.Show(player.user, player.coins);
	}

	public void ShowFacebookLoginPanel(User user)
	{
		if (user.HasFacebookID)
		{
			facebookLoginPanelController.Hide();
		}
		else
		{
			facebookLoginPanelController.Show(catalog.GetPrizeByID("FacebookConnect"));
		}
	}

	public void HideFacebookLoginPanel()
	{
		// Hides the login panel regardless of the user's Facebook state.
		facebookLoginPanelController.Hide();
	}

	public delegate void PlayButtonClickEventHandler();

	public delegate void SettingsButtonClickEventHandler();

	public delegate void RateUsButtonClickEventHandler();

	public delegate void FacebookButtonClickEventHandler();

	public delegate void FreeCoinsButtonButtonClickEventHandler();
}
