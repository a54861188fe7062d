/*
 * Panel for a vehicle the player already owns: it shows the vehicle's id and sends select and
 * buy-coins clicks out as static events. Init must run before the buttons do anything.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleSelectionPanelController : BaseMonoBehaviour
{
    public delegate void SelectButtonClickEventHandler();
    public static event SelectButtonClickEventHandler SelectButtonClickEvent =
        () => { };

    public delegate void BuyCoinsButtonClickEventHandler();
    public static event BuyCoinsButtonClickEventHandler BuyCoinsButtonClickEvent =
        () => { };

    [SerializeField] Text nameText;
    [SerializeField] Button selectButton;
    [SerializeField] Button buyCoinsButton;

	public override void Init()
	{
        base.Init();

        // Each click only raises the matching static event; the subscriber decides what selecting
        // a vehicle or buying coins does.
        selectButton.onClick.AddListener(() => { SelectButtonClickEvent.Invoke(); });
        buyCoinsButton.onClick.AddListener(() => { BuyCoinsButtonClickEvent.Invoke(); });
	}

    /// <summary>
    /// Only the id is displayed, taken from the catalog item passed in.
    /// </summary>
    public void Show(CatalogItem vehicleItem) {
        base.Show();

        nameText.text = vehicleItem.id;
    }
}
