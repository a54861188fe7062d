/*
 * Vehicle selection screen: it sends previous, next, settings, return and free-coins clicks out as
 * static events and coordinates its child panels. Init initialises every child panel before wiring
 * the buttons. Show can be called again to refresh the screen for another vehicle type without
 * reactivating it. Each Show picks the selection panel for an owned vehicle or the purchase panel
 * for an unowned one, and updates the player panel. ShowNoCoinsPanel and ShowNewVehiclePanel are
 * called from outside to show the matching panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleSelectionScreenController : BaseMonoBehaviour
{
    public delegate void PreviousVehicleButtonClickEventHandler();
    public static event PreviousVehicleButtonClickEventHandler PreviousVehicleButtonClickEvent =
        () => { };

    public delegate void NextVehicleButtonClickEventHandler();
    public static event NextVehicleButtonClickEventHandler NextVehicleButtonClickEvent =
        () => { };

    public delegate void SettingsButtonClickEventHandler();
    public static event SettingsButtonClickEventHandler SettingsButtonClickEvent =
        () => { };

    public delegate void ReturnButtonClickEventHandler();
    public static event ReturnButtonClickEventHandler ReturnButtonClickEvent =
        () => { };

    public delegate void FreeCoinsButtonClickEventHandler();
    public static event FreeCoinsButtonClickEventHandler FreeCoinsButtonClickEvent =
        () => { };

    [Header("VehicleSelectionScreenController.Panels")]
    [SerializeField] VehicleSelectionPanelController vehicleSelectionPanelController;
    [SerializeField] VehiclePurchasePanelController vehiclePurchasePanelController;
    [SerializeField] NoCoinsPanelController noCoinsPanelController;
    [SerializeField] NewVehiclePanelController newVehiclePanelController;
    [SerializeField] PlayerPanelController playerPanelController;

    [Header("VehicleSelectionScreenController.UI")]
    [SerializeField] Button previousVehicleButton;
    [SerializeField] Button nextVehicleButton;
    [SerializeField] Button settingsButton;
    [SerializeField] Button returnButton;
    [SerializeField] Button freeCoinsButton;

	Currency coins;
	Inventory inventory;

	void Update()
    {
    }

	/// <summary>
	/// Child panels are initialised before the screen's own buttons are wired, so their listeners
	/// exist before any click can reach them.
	/// </summary>
	public override void Init()
	{
        base.Init();

        vehicleSelectionPanelController.Init();
		vehiclePurchasePanelController.Init();
        noCoinsPanelController.Init();
        newVehiclePanelController.Init();
        playerPanelController.Init();

        // Vehicle cycling is only signalled here; the subscriber works out the next vehicle type
        // and calls Show again.
        previousVehicleButton.onClick.AddListener(() => { PreviousVehicleButtonClickEvent.Invoke(); });
		nextVehicleButton.onClick.AddListener(() => { NextVehicleButtonClickEvent.Invoke(); });
		settingsButton.onClick.AddListener(() => { SettingsButtonClickEvent.Invoke(); });
		returnButton.onClick.AddListener(() => { ReturnButtonClickEvent.Invoke(); });
		freeCoinsButton.onClick.AddListener(() => { FreeCoinsButtonClickEvent.Invoke(); });
	}

	public void Show(VehicleType vehicleType, Catalog catalog, Player player)
    {
		// base.Show runs only when the screen is inactive, so calling Show to change vehicle
		// leaves the screen's visibility alone.
		if (!gameObject.activeInHierarchy)
        {
            base.Show();
        }

        coins = player.coins;
        ShowVehiclePanel(vehicleType, catalog, player);
        inventory = player.inventory;
        // The player panel is refreshed on every Show, so it reflects the Player passed in that
        // call.
        playerPanelController.Show(player.user, player.coins);
    }
    
    public void ShowNoCoinsPanel()
    {
        // This calls the purchase panel's Show with no arguments, which shows the panel without
        // reloading a vehicle into it, and then adds the no-coins panel.
        vehiclePurchasePanelController.Show();
        noCoinsPanelController.Show();
    }

    public void ShowNewVehiclePanel(Item vehicleItem)
    {
        newVehiclePanelController.Show(vehicleItem);
    }

	void ShowVehiclePanel(VehicleType vehicleType, Catalog catalog, Player player)
	{
        // Ownership is checked in the player's inventory, but the details shown come from the
        // catalog entry for the same type. Exactly one of the two panels stays visible.
        if (player.inventory.GetVehicleByType(vehicleType) != null)
        {
            vehicleSelectionPanelController.Show(catalog.GetVehicleByType(vehicleType));
            vehiclePurchasePanelController.Hide();
        }
        else
        {
            vehiclePurchasePanelController.Show(player.coins, catalog.GetVehicleByType(vehicleType));
            vehicleSelectionPanelController.Hide();
        }
	}
}
