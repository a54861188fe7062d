/*
 * Market screen that redraws the player's coin total every frame and fills its item panels from a
 * catalog list. The restore panel appears only where IAPSystem reports restore support, and the
 * return button raises a static event.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class IAPMarketScreenController : BaseMonoBehaviour
{
	[Header("MarketScreenController")]
    [SerializeField]
    private Text coinsText;
    [SerializeField]
    private Button returnButton;

    [SerializeField]
    private List<IAPItemPanelController> iapItemPanelControllers;

    [SerializeField]
    private GameObject restorePurchasesPanel;

	private Player player;

	public static event ReturnButtonClickEventHandler ReturnButtonClickEvent = () => {};

	private void Update()
    {
		// Reads the player stored by Show.
		coinsText.text = String.Format("{0:n0}", player.coins.value);
	}

	public override void Init()
	{
		base.Init();
        
		returnButton.onClick.AddListener(() => { ReturnButtonClickEvent(); });
	}

    public void Show(Player player, List<CatalogIAPItem> catalogIAPItems)
    {
        // Skips base.Show when already visible, so Show can be called again just to refresh the
        // items.
        if (!gameObject.activeInHierarchy)
        {
		    base.Show();
        }

		this.player = player;

		restorePurchasesPanel.SetActive(Singleton<IAPSystem>.Instance.IsRestorePurchasesAvailable);

        ShowIAPItemControllers(catalogIAPItems);
	}

	private void ShowIAPItemControllers(List<CatalogIAPItem> catalogIAPItems)
	{
		// Item i goes to panel i, so the catalog list must not be longer than the panel list.
		for (int i = 0; i < catalogIAPItems.Count; i++)
		{
			iapItemPanelControllers[i].Show(catalogIAPItems[i]);	
		}
	}

	public delegate void ReturnButtonClickEventHandler();
}
