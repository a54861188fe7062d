/*
 * Screen that turns each button click into a static event: free coins, return, settings, buy
 * coins, and race selection, which passes Easy, Medium or Difficult as the RaceType.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceSelectionScreenController : BaseMonoBehaviour
{
	/// <summary>
	/// Each event starts with an empty handler, so raising it with no subscribers does not throw a
	/// null reference.
	/// </summary>
	public static event FreeCoinsButtonClickEventHandler FreeCoinsButtonClickEvent = () => {};

	public static event ReturnButtonClickEventHandler ReturnButtonClickEvent = () => {};

	public static event SettingsButtonClickEventHandler SettingsButtonClickEvent = () => {};

	public static event BuyButtonClickEventHandler BuyCoinsButtonClickEvent = () => {};

	public static event RaceTypeButtonClickEventHandler RaceSelectionButtonClickEvent = (RaceType raceType) => {};

	[SerializeField]
	private Button freeCoinsButton;

	[SerializeField]
	private Button returnButton;

	[SerializeField]
	private Button settingsButton;

	[SerializeField]
	private Button buyCoinsButton;

	[SerializeField]
	private Button easyButton;

	[SerializeField]
	private Button mediumButton;

	[SerializeField]
	private Button difficultButton;

	public override void Init()
	{
		base.Init();

        // Listeners are added and never removed here, so running Init twice would make each click
        // raise its event twice.
        freeCoinsButton.onClick.AddListener(() => { FreeCoinsButtonClickEvent(); });

		returnButton.onClick.AddListener(() => { ReturnButtonClickEvent(); });
		settingsButton.onClick.AddListener(() => { SettingsButtonClickEvent(); });
		buyCoinsButton.onClick.AddListener(() => { BuyCoinsButtonClickEvent(); });

		// All three difficulty buttons raise the same event, so subscribers tell the choice apart
		// only by the RaceType argument.
		easyButton.onClick.AddListener(() => {
			RaceSelectionButtonClickEvent(RaceType.Easy);
		});

		mediumButton.onClick.AddListener(() => {
			RaceSelectionButtonClickEvent(RaceType.Medium);
		});
		
		difficultButton.onClick.AddListener(() => {
			RaceSelectionButtonClickEvent(RaceType.Difficult);
		});
	}

	public delegate void FreeCoinsButtonClickEventHandler();

	public delegate void ReturnButtonClickEventHandler();

	public delegate void SettingsButtonClickEventHandler();

	public delegate void BuyButtonClickEventHandler();
	
	public delegate void RaceTypeButtonClickEventHandler(RaceType raceType);
}
