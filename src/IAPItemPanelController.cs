/*
 * Fills one store item panel from a catalog entry: an icon loaded from Resources by item id, the
 * coin count, the price, and the purchase button's product id.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class IAPItemPanelController : BaseMonoBehaviour
{
	[SerializeField]
	private RawImage rewardImage;

	[SerializeField]
	private Text rewardText;

	[SerializeField]
	private Text priceText;

	[SerializeField]
	private IAPButton purchaseButton;

	public void Show(CatalogIAPItem catalogIAPItem)
	{
		base.Show();
		
		Debug.LogWarning(catalogIAPItem.id);
		Debug.LogWarning(catalogIAPItem.description);
		ShowRewardImageTexture(catalogIAPItem.id);

		this.rewardText.text = String.Format("{0:n0}", catalogIAPItem.bundledCoins);
		// storePrice holds hundredths, so a value of 499 shows as "4.99".
		this.priceText.text = String.Format("{0:0.00}", catalogIAPItem.storePrice.value / 100f);

		purchaseButton.buttonType = IAPButton.ButtonType.Purchase;
		purchaseButton.productId = catalogIAPItem.id;
	}

	private void ShowRewardImageTexture(string catalogIAPItemID)
	{
		// Loads from the IAPItemIcons/<id> resource path; if the asset is missing or is not a
		// texture, the texture becomes null.
		this.rewardImage.texture = Resources.Load("IAPItemIcons/" + catalogIAPItemID) as Texture;
	}
}
