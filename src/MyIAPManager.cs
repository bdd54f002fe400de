/*
 * Connects the shop configuration to Unity IAP. Every configured product is registered with the
 * store in Awake, and once the store reports initialisation, the shop item views are filled with
 * titles, bonuses and localised prices. Purchases start in PurchaseProductById. The store answers
 * through ProcessPurchase, which credits coins, or through OnPurchaseFailed, which shows an alert.
 * GetProduct reads ProductList, so price lookups and purchases work only after OnInitialized has
 * run.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Shopping purchase manager
/// </summary>
public class MyIAPManager : MonoBehaviour, IStoreListener {

    private IStoreController controller;
    private IExtensionProvider extensions;

    public static MyIAPManager Instance;

    public Product[] ProductList;
    public ShopItem[] ShopItems;
    public bool IsLoaded;

    /// <summary>
    /// Init
    /// </summary>
    private void Awake() {
        // This static instance is used by ShopItem and PanelShop; if more than one manager awakes,
        // the last one wins.
        Instance = this;

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach (ShopProduct item in ReferenceController.Instance.ShopData_ScriptableObject.products) {
            // Each product is registered under its ItemName, and the same productId serves as the
            // store-specific id for both the Apple App Store and Google Play.
            builder.AddProduct(item.ItemName, item._ProductType, new IDs {
            { item.productId, AppleAppStore.Name },
            { item.productId, GooglePlay.Name },});
            Debug.Log("Product with id: " + item.productId + " added.");
        }

        // Initialisation is asynchronous, and the result arrives in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Listeners when init has succeeded
    /// </summary>
    /// <param name="controller"></param>
    /// <param name="extensions"></param>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        this.controller = controller;
        this.extensions = extensions;

        // Kept as an array so that GetProduct can index it with each ShopProduct's index.
        ProductList = controller.products.all;
        StartCoroutine(LoadProducts());
    }

    /// <summary>
    /// Reload the shop items
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadProducts() {
        // The true argument includes inactive children, so items on hidden pages are filled as
        // well. The i-th shop item is paired with the i-th configured product.
        ShopItems = ReferenceController.Instance.Panel_Shop.GetComponentsInChildren<ShopItem>(true);

        for (int i = 0; i < ShopItems.Length; i++) {
            ShopProduct currentShopProduct = ReferenceController.Instance.ShopData_ScriptableObject.products[i];
            ShopItems[i].FillTexts(currentShopProduct.productId, currentShopProduct.PromoText,
           currentShopProduct.Coins.ToString(), currentShopProduct.CoinsBonus.ToString());
        }

        // PanelShop.GoToShop checks IsLoaded before opening the shop, and it is true only when the
        // store returned at least one product.
        IsLoaded = ProductList.Length > 0;
        // Nothing is awaited, so all of the work runs in the coroutine's first step.
        yield break;
    }

    /// <summary>
    /// Listeners on Init fail
    /// </summary>
    /// <param name="error"></param>
    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("FAILED to INIT PURCHASE SYSTEM: " + error.ToString());
    }

    /// <summary>
    /// Shopping Restore
    /// </summary>
    public void RestorePurchases() {
        // If Purchasing has not yet been set up ...
        if (controller == null || extensions == null) {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer) {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = extensions.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result +
                              ". If no further messages, no purchases available to restore.");

                return;
            });
        }
        else {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Listener that will finish the purchase
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
        // Single requires exactly one configured product whose productId equals the purchased
        // store-specific id, and it throws otherwise. The coins granted are Coins plus CoinsBonus;
        // for example, 100 + 20 gives 120.
        ShopProduct shopItem = ReferenceController.Instance.ShopData_ScriptableObject.products.Single(c => c.productId == e.purchasedProduct.definition.storeSpecificId);
        ReferenceController.Instance.Panel_Shop.GetComponent<PanelShop>().AddCoins(shopItem.Coins + shopItem.CoinsBonus);
        // Complete tells Unity IAP that the transaction is finished, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Listeners on shoping fail
    /// </summary>
    /// <param name="i"></param>
    /// <param name="p"></param>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p) {
        // Each failure reason maps to a localisation key for the alert. Reasons not listed here,
        // such as a user cancellation, show nothing.
        switch (p) {
            case PurchaseFailureReason.ExistingPurchasePending:
                ReferenceController.Instance.Panel_PopUp.ShowAlert("PurchaseExisting", "Okay");
                break;
            case PurchaseFailureReason.PaymentDeclined:
                ReferenceController.Instance.Panel_PopUp.ShowAlert("PaymentDeclined", "Okay");
                break;
            case PurchaseFailureReason.ProductUnavailable:
                ReferenceController.Instance.Panel_PopUp.ShowAlert("ProductUnavailable", "Okay");
                break;
            case PurchaseFailureReason.PurchasingUnavailable:
                ReferenceController.Instance.Panel_PopUp.ShowAlert("PurchasingUnavailable", "Okay");
                break;
            case PurchaseFailureReason.SignatureInvalid:
                ReferenceController.Instance.Panel_PopUp.ShowAlert("SignatureIsInvalid", "Okay");
                break;
            case PurchaseFailureReason.Unknown:
                ReferenceController.Instance.Panel_PopUp.ShowAlert("SomethingWentWrong", "Okay");
                break;
        }
    }

    /// <summary>
    /// Start a purchase
    /// </summary>
    /// <param name="productId"></param>
    public void PurchaseProductById(string productId) {
        //If purchasing is available and init correctly
        if (controller != null) {
            // With the checks around it, a purchase starts only when the store is initialised and
            // the product is available to purchase; otherwise the call does nothing.
            Product product = GetProduct(productId);
            //If product is buyable
            if (product != null && product.availableToPurchase) {
                //Start purchase
                controller.InitiatePurchase(product);
            }
        }
    }

    /// <summary>
    /// Getting product info
    /// </summary>
    /// <param name="productId"></param>
    /// <returns></returns>
    public Product GetProduct(string productId) {
        // The configured index is used directly to index ProductList, so it must match the
        // product's position in controller.products.all. A duplicate or unknown productId makes
        // Single throw.
        ShopProduct data = ReferenceController.Instance.ShopData_ScriptableObject.products.Single(c => c.productId == productId);
        return ProductList[data.index];
    }
}
