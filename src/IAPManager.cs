/*
 * A lazily created singleton that registers each product of an item master with Unity IAP and then
 * serves the store's callbacks. Initialize must run first, and Purchase and Restore need
 * OnInitialized to have set the controller and extensions. On success it copies every item's
 * localized price before raising the ready callback. Purchases are granted through onIncreaseItem
 * and reported through onPurchased.
 */
using System;
using UnityEngine.Purchasing;

public class IAPManager : IStoreListener
{
    private static IAPManager instance;
    public static IAPManager Instance
    {
        get { return instance ?? (instance = new IAPManager()); }
    }

    private IStoreController controller;
    private IExtensionProvider extensions;
    private Action<bool> onInitialized;
    private Func<string, bool> onIncreaseItem;
    private Action<string, bool> onPurchased;

    public IAPItemMaster IAPItemMaster { get; private set; }

    public bool IsInitialized { get; private set; }

    public void Initialize(IAPItemMaster itemMaster, Action<bool> onInitialized, Func<string, bool> onIncreaseItem, Action<string, bool> onPurchased)
    {
        IAPItemMaster = itemMaster;
        this.onInitialized = onInitialized;
        this.onIncreaseItem = onIncreaseItem;
        this.onPurchased = onPurchased;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var item in itemMaster)
        {
            builder.AddProduct(item.IdUnityIAP, item.ProductType);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
        foreach (var item in IAPItemMaster)
        {
            item.LocalPrice = controller.products.WithID(item.IdUnityIAP).metadata.localizedPriceString;
        }
        IsInitialized = true;
        // IsInitialized is set before the callback, so the callback already sees it as true.
        onInitialized(true);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        onInitialized(false);
    }

    public void Purchase(string idUnityIAP)
    {
        controller.InitiatePurchase(idUnityIAP);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        var id = e.purchasedProduct.definition.id;
        var increased = onIncreaseItem(id);
        onPurchased(id, increased);
        // An item that was not granted is left Pending, so the store keeps the transaction and
        // delivers it again later.
        return increased ? PurchaseProcessingResult.Complete : PurchaseProcessingResult.Pending;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // Failures reach the same callback as purchases, with false.
        onPurchased(product.definition.id, false);
    }

    public void Restore(Action<bool> onRestore)
    {
        // Restored purchases arrive through ProcessPurchase; onRestore only gets the success flag.
        extensions.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions(onRestore);
    }
}
