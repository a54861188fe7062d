/*
 * Shows an unowned vehicle's id and price with a buy button, and raises a static event carrying
 * that vehicle when the button is clicked. After each click the button stays disabled until the
 * next Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehiclePurchasePanelController : BaseMonoBehaviour
{
    public delegate void BuyVehicleButtonClickEventHandler(CatalogItem vehicle);
    public static event BuyVehicleButtonClickEventHandler BuyVehicleButtonClickEvent =
        (vehicle) => { };

    [SerializeField] Text nameText;
    [SerializeField] Text priceText;
    [SerializeField] Button buyVehicleButton;

    CatalogItem vehicle;

    public void Show(Currency coins, CatalogItem vehicle)
    {
        base.Show();

        this.vehicle = vehicle;
		nameText.text = vehicle.id;
		priceText.text = vehicle.price.value.ToString();
		// Remove then add keeps one listener across repeated Show calls.
		buyVehicleButton.onClick.RemoveListener(InvokeBuyVehicleButtonClick);
		buyVehicleButton.onClick.AddListener(InvokeBuyVehicleButtonClick);
		// Turns the button back on after an earlier click disabled it.
		buyVehicleButton.enabled = true;
    }

	public void InvokeBuyVehicleButtonClick()
	{
		// Turning the button off before raising the event blocks repeated purchase events for the
		// same showing.
		buyVehicleButton.enabled = false;
		BuyVehicleButtonClickEvent.Invoke(vehicle);
	}
}
