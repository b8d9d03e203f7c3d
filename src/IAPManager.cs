/*
 * Connects the game to Unity IAP. InitStoreListing registers product ids and starts
 * initialization, and Unity then calls OnInitialized or OnInitializeFailed. OnInitialized keeps
 * the store controller and builds a map from each product's localized title to its price text,
 * which RetrieveStoreMetadata returns. Purchases are started by id, and every one reported back is
 * marked complete at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Purchasing.Security;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener {

    IStoreController m_IStoreController;
    IExtensionProvider m_IExtensionProvider;

    /// <summary>
    /// Maps localized title to localized price text. It stays null until OnInitialized runs.
    /// </summary>
    Dictionary<string, string> m_StoreMetadata;

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        this.m_IStoreController = controller;
        this.m_IExtensionProvider = extensions;

        this.m_StoreMetadata = new Dictionary<string, string>();
        // Keys are localized titles, so Dictionary.Add throws an ArgumentException if two products
        // share a title.
        foreach (Product product in controller.products.all) {
            m_StoreMetadata.Add(product.metadata.localizedTitle, product.metadata.localizedPriceString);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
    }

    /// <summary>
    /// Returning Complete tells Unity IAP that the purchase is finished, so it does not deliver
    /// that purchase again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {

        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product i, PurchaseFailureReason p) {
    }

    /// <summary>
    /// Returns null before initialization has succeeded.
    /// </summary>
    public Dictionary<string, string> RetrieveStoreMetadata() {

        return m_StoreMetadata;
    }

    /// <summary>
    /// Does nothing once a store controller and extension provider are held. Until then, each call
    /// builds and starts a new configuration.
    /// </summary>
    public void InitStoreListing(IDictionary<string, int> storeItems) {

        if (IsInitialized()) {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach (var item in storeItems) {
            // Item values select the product type: 0 is Consumable, 1 is NonConsumable and 2 is
            // Subscription. Items with any other value are left out of the listing.
            switch (item.Value) {
                case 0:
                    builder.AddProduct(item.Key, ProductType.Consumable);
                    break;
                case 1:
                    builder.AddProduct(item.Key, ProductType.NonConsumable);
                    break;
                case 2:
                    builder.AddProduct(item.Key, ProductType.Subscription);
                    break;
                default:
                    break;
            }
        }

        // Initialization finishes asynchronously through OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Must be called only after OnInitialized has stored the controller; before that the field is
    /// null.
    /// </summary>
    public void PurchaseItemFromStore(string productId) {
        this.m_IStoreController.InitiatePurchase(productId);
    }

    private bool IsInitialized() {
        return this.m_IStoreController != null && this.m_IExtensionProvider != null;
    }
}
