/*
 * Sets up in-app purchases through Unity IAP. InitStoreListing registers every HTStore product and
 * starts initialization. OnInitialized keeps the controller, copies localized prices into those
 * same HTStore items and raises init_success. ProcessPurchase validates receipts before raising
 * purchase_success. StoreItems must be set before OnInitialized runs, which InitStoreListing
 * ensures by assigning it before calling UnityPurchasing.Initialize.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System.Collections.Generic;
using System.IO;

public class PlaystoreModel : IStoreListener, IPlaystoreModel
{
	//IStore Stuffs//
	private IStoreController m_IStoreController;
	private IExtensionProvider m_IExtensionProvider; 

	private Dictionary<string, string> m_StoreMetadata;

	public Dictionary<HTStore.StoreType, List<HTStore>> StoreItems{ get; private set; }

	public event EventHandler<PlaystoreModelEventArgs> PlaystoreModelEventHandler;

	public PlaystoreModel()
	{

	}

	/* IStore Stuffs.
	---UnityStore Specific Stuffs---
	*/
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log ("INITIALIZE PLAYSTORE AND IAP");
		m_IStoreController = controller;
		m_IExtensionProvider = extensions;

		m_StoreMetadata = new Dictionary< string, string> ();

		foreach (var product in controller.products.all) {
			Debug.Log ("product.metadata.localizedTitle: " + product.metadata.localizedTitle);

			// Keyed by localized title, so two products with the same title would make Add throw;
			// the value is the display price string.
			m_StoreMetadata.Add(product.metadata.localizedTitle, product.metadata.localizedPriceString);
		}
		foreach(KeyValuePair<HTStore.StoreType, List<HTStore>> entry in StoreItems) {
			foreach(HTStore item in entry.Value){
				// Looks each item up by the id it was passed to AddProduct with in
				// InitStoreListing.
				Product prod = controller.products.WithStoreSpecificID(item.StoreProductId);
				Debug.Log("prod.metadata.localizedPriceString: " + prod.metadata.localizedPriceString);
				item.StoreProductPrice = prod.metadata.localizedPriceString;
			}
		}
		Debug.Log ("init_success");
		PlaystoreModelEventHandler.Invoke (this, new PlaystoreModelEventArgs (PlaystoreModelEventArgs.ResponseTypes.init_success));
	}

	public void OnInitializeFailed (InitializationFailureReason error)
	{
		Debug.Log ("OnInitializeFailed: " + error.ToString ());
		PlaystoreModelEventHandler.Invoke (this, new PlaystoreModelEventArgs (PlaystoreModelEventArgs.ResponseTypes.init_fail));
	}

	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
	{
		Debug.Log ("Product ID: " + e.purchasedProduct.definition.id);

		bool validPurchase = true;

		// Checks the receipt against the Google Play and Apple key data and the app's bundle
		// identifier; Validate throws IAPSecurityException when the receipt fails.
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

		try
		{

			IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);

            // For informational purposes, we list the receipt(s). You can remove this code.
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);


                GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                if (null != google)
                {
                    Debug.Log("Google purchase state - " + google.purchaseState);
                    Debug.Log("Google purchase token - " + (string.IsNullOrEmpty(google.purchaseToken) ? "missing" : "received"));
                }
            }
		}
		catch (IAPSecurityException) 
		{
            Debug.Log("Invalid receipt, not unlocking content");
			validPurchase = false;
		}

        if (validPurchase)
        {
            PlaystoreModelEventHandler.Invoke(this, new PlaystoreModelEventArgs(PlaystoreModelEventArgs.ResponseTypes.purchase_success));

            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.IN_APP_PURCHASE, false);
        }
        else {
            Debug.Log("Invalid - Purchase");
        }

		// Complete is returned whether or not the receipt validated, so Unity IAP treats the
		// transaction as finished and does not deliver it again.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed (Product i, PurchaseFailureReason p)
	{
		Debug.Log ("Purchase Failed: " + i.definition.id);
		Debug.Log ("Reason: " + p.ToString ());
	}

	/// <summary>
	/// Null until OnInitialized has run, since the dictionary is created only there.
	/// </summary>
	public Dictionary<string,string> RetrieveStoreMetadata(){
		return  m_StoreMetadata;
	}

	public void InitStoreListing(Dictionary<HTStore.StoreType, List<HTStore>> storeItems){
		// Once initialized, a later call only repeats init_success. The new storeItems argument is
		// ignored, and StoreItems keeps the first listing.
		if (IsInitialized ()) {
			PlaystoreModelEventHandler.Invoke (this, new PlaystoreModelEventArgs (PlaystoreModelEventArgs.ResponseTypes.init_success));
		} else {
			this.StoreItems = storeItems;
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach(KeyValuePair<HTStore.StoreType, List<HTStore>> entry in storeItems){
				foreach(HTStore item in entry.Value){
					builder.AddProduct (item.StoreProductId, HTStore.GetProductType (item.StoreProductType));
				}
			}
			UnityPurchasing.Initialize (this, builder);
	  	}
	}

	public void PurchaseItemFromStore(string productId){

        // Deletes the persistent Unity/UnityPurchasing folder, recursively, before every purchase
        // request.
        if (Directory.Exists (Path.Combine (Path.Combine (Application.persistentDataPath, "Unity"), "UnityPurchasing"))) {
			Directory.Delete (Path.Combine (Path.Combine (Application.persistentDataPath, "Unity"), "UnityPurchasing"), true);
		}

		Debug.Log ("Purchasing this item (ID): " + productId);
		// Needs a completed initialization. The result arrives later through ProcessPurchase or
		// OnPurchaseFailed.
		m_IStoreController.InitiatePurchase (productId);
	}

	private bool IsInitialized ()
	{
		Debug.Log("Checking INIT");
		// Both references are assigned together in OnInitialized, so either being null means
		// initialization has not succeeded.
		return m_IStoreController != null && m_IExtensionProvider != null;
	}
}
