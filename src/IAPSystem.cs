/*
 * Wraps Unity IAP. Init registers each catalog item as a consumable under the same id for the
 * Apple and Google stores, then starts initialization with this object as the listener.
 * OnInitialized keeps the store controller and extension provider, and writes each store product's
 * localized price back into the catalog items. Completed purchases raise the static
 * ProcessPurchaseEvent with the product id and are reported as complete. Restoring purchases goes
 * through the Apple extension, and only on iPhone and macOS players.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Purchasing;

using RSG;

public class IAPSystem : Singleton<IAPSystem>, IStoreListener
{
	public static event ProcessPurchaseEventHandler ProcessPurchaseEvent = (string iapItemID) => { };

	public delegate void ProcessPurchaseEventHandler(string iapItemID);

	public const string PRODUCT_ID_CONSUMABLE = "consumable";

	private IStoreController iStoreController;

	private IExtensionProvider iExtensionProvider;

	private List<CatalogIAPItem> catalogIAPItems;

	private Promise<List<CatalogIAPItem>> initPromise;

	public bool IsInitialized
	{
		get
		{
			// Both values arrive together in OnInitialized, so this stays false until store
			// initialization succeeds.
			return iStoreController != null && iExtensionProvider != null;
		}
	}

	public bool IsRestorePurchasesAvailable
	{
		get
		{
			return Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.OSXPlayer;
		}
	}

	public Promise<List<CatalogIAPItem>> Init(List<CatalogIAPItem> catalogIAPItems)
	{
		this.catalogIAPItems = catalogIAPItems;
		initPromise = new Promise<List<CatalogIAPItem>>();

		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		catalogIAPItems.ForEach((CatalogIAPItem iapItem) => {
			builder.AddProduct(
				iapItem.id,
				ProductType.Consumable, new IDs {
					{
						iapItem.id,
						AppleAppStore.Name
					},
					{
						iapItem.id,
						GooglePlay.Name
					},
				}
			);
		});

		// Initialization is asynchronous; the outcome arrives through OnInitialized or
		// OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
		return initPromise;
	}

	public void OnInitialized(IStoreController iStoreController, IExtensionProvider iExtensionProvider)
	{
		Debug.Log("OnInitialized: PASS");
		this.iStoreController = iStoreController;
		this.iExtensionProvider = iExtensionProvider;
		// Prices are written into the items of the list that was passed to Init, because that
		// reference is kept in catalogIAPItems.
		CatalogIAPItemFromUnityProduct(catalogIAPItems, iStoreController.products.all.ToList());
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		ProcessPurchaseEvent(args.purchasedProduct.definition.id);

		Debug.LogWarning("args.purchasedProduct.definition.id " + args.purchasedProduct.definition.id);

		// Complete tells Unity IAP that the purchase is finished, so it is not delivered again as
		// pending.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
				product.definition.storeSpecificId, failureReason));
	}

	public void RestorePurchases()
	{
        Debug.LogWarning("RestorePurchases!!!");
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
		    Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Depends on a successful initialization, because iExtensionProvider is only set in
            // OnInitialized.
            var apple = iExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((bool result) => {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

	private List<CatalogIAPItem> CatalogIAPItemFromUnityProduct(List<CatalogIAPItem> catalogIAPItems, List<Product> products)
	{
		products.ForEach((Product product) => {
			// Each store product is expected to have a catalog item with the same id, since the
			// product set was built from this catalog in Init.
			CatalogIAPItem item = catalogIAPItems.FirstOrDefault((CatalogIAPItem iapItem) => {
				return iapItem.id == product.definition.id;
			});

			// Converts the localized price to hundredths and truncates: 4.99 becomes 499, and
			// 4.995 also becomes 499.
			item.storePrice = new Currency(CurrencyCode.RM, (int) (product.metadata.localizedPrice * 100));
		});

		return catalogIAPItems;
	}
}
