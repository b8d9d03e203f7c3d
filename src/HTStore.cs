/*
 * Describes one in-store product: its name, code, in-game price, promotion flag, store category,
 * displayed price, and the bundle contents keyed by category. It also holds the platform product
 * id and type that Unity IAP uses. Two static helpers turn server strings into StoreType and
 * Unity's ProductType. Neither helper throws: on bad input each logs the exception and falls back
 * to a default.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Purchasing;

public class HTStore {
    public string Name;
    public string Code;
    public int Price;
    public bool Promotion;
	public StoreType Type;
    public string StoreProductPrice;
    public Dictionary<StoreType, string> BundleContent;
    /// <summary>
    /// Default platform product id, used whenever a constructor is not given one.
    /// </summary>
    public string StoreProductId = "android.test.purchased";
    /// <summary>
    /// Kept as text and turned into Unity's ProductType through GetProductType.
    /// </summary>
    public string StoreProductType = "Consumable";

    public HTStore() {
		
    }

    public HTStore(string Name, string StoreProductPrice, string StoreProductType = "Consumable", 
	               string StoreProductId = "android.test.purchased") {
        this.Name = Name;
        this.Type = Type;
        this.StoreProductPrice = StoreProductPrice;
        this.StoreProductId = StoreProductId;
        this.StoreProductType = StoreProductType;
    }

    /// <summary>
    /// BundleContent maps each category in the bundle to its amount text.
    /// </summary>
    public HTStore(string Name, string StoreProductPrice, Dictionary<StoreType, string> BundleContent, string StoreProductType = "Consumable", string StoreProductId = "android.test.purchased") {
        this.Name = Name;
        this.Type = Type;
        this.StoreProductPrice = StoreProductPrice;
        this.StoreProductId = StoreProductId;
        this.StoreProductType = StoreProductType;
        this.BundleContent = BundleContent;
    }

    /// <summary>
    /// Enum.Parse matches names case-sensitively, so "COIN" gives COIN. Both "coin" and null throw
    /// inside the try, get logged, and give NONE.
    /// </summary>
    public static StoreType GetStoreType(string code) {
        try {
            return (StoreType)Enum.Parse(typeof(StoreType), code);
        } catch (Exception e) {
            Debug.Log("HTStore Exception: " + e.Message);
            return StoreType.NONE;
        }
    }

    /// <summary>
    /// Parses a Unity IAP ProductType name such as "Subscription". Any text that fails to parse is
    /// logged and treated as Consumable.
    /// </summary>
    public static ProductType GetProductType(string code) {
        try {
            return (ProductType)Enum.Parse(typeof(ProductType), code);
        } catch (Exception e) {
            Debug.Log("HTStore Exception: " + e.Message);
            return ProductType.Consumable;
        }
    }

    public enum StoreType {
        NONE,
        STAMINA,
        COIN,
        CASH,
        PASS,
		BUNDLE,
        STAMINACASHCOIN
    }



}
