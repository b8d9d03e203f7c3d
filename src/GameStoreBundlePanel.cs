/*
 * Renders one bundle entry of the store list. SetItemDetails resets the panel, fills in the name,
 * price and promotion badge, then shows a content row for each of CASH, COIN and STAMINA found in
 * the bundle. It keeps the HTStore, and Start wires the purchase button to play the click sound
 * and raise OnPurchaseClick with that stored item.
 */
using PELLAVEL.Extension;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameStoreBundlePanel : MonoBehaviour, IStorePanel
{
    public const string CurrencyType = "";

    [SerializeField]
    private GameObject m_CashPanel;
    [SerializeField]
    private GameObject m_CoinPanel;
    [SerializeField]
    private GameObject m_StaminaPanel;
    [SerializeField]
    private Text m_CashAmount;
    [SerializeField]
    private Text m_CoinAmount;
    [SerializeField]
    private Text m_StaminaAmount;
    [SerializeField]
    private Text m_TLabel;
    [SerializeField]
    private Button m_BPurchase;
    [SerializeField]
    private Text m_Price;
    [SerializeField]
    private Image m_IPromo;

    public event Action<HTStore> OnPurchaseClick;

    private HTStore htStoreDetails;

    private void Start()
    {
        m_BPurchase.onClick.AddListener(
            () =>
            {
                MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
                OnPurchaseClick(htStoreDetails);
            }
            );

    }


    public void SetItemDetails(HTStore ht)
    {
        // All three rows are hidden first, because a clone can be filled again. Without this, a
        // row from an earlier bundle would stay visible: a coin bundle followed by a cash-only
        // bundle would still show the coin row.
        m_CashPanel.SetActive(false);
        m_CoinPanel.SetActive(false);
        m_StaminaPanel.SetActive(false);
        this.gameObject.SetActive(true);
        m_TLabel.text = ht.Name;
        // The store-provided price string wins whenever it is non-null. Only when it is null does
        // the numeric Price get formatted, so a null StoreProductPrice with Price 4.99 shows
        // "4.99".
        m_Price.text = ht.StoreProductPrice == null ? ht.Price.ToString() : ht.StoreProductPrice;
        m_IPromo.gameObject.SetActive(ht.Promotion);
        // One variable serves all three lookups. Each TryGetValue overwrites it, and its value is
        // only read inside the branch whose lookup succeeded.
        string amount = null;
        if (ht.BundleContent.TryGetValue(HTStore.StoreType.CASH, out amount))
        {
            m_CashPanel.SetActive(true);
            // The amount string is shown as given with an "x" prefix, so "500" becomes "x500".
            m_CashAmount.text = "x" + amount;
        }
        if (ht.BundleContent.TryGetValue(HTStore.StoreType.COIN, out amount))
        {
            m_CoinPanel.SetActive(true);
            m_CoinAmount.text = "x" + amount;
        }
        if (ht.BundleContent.TryGetValue(HTStore.StoreType.STAMINA, out amount))
        {
            m_StaminaPanel.SetActive(true);
            m_StaminaAmount.text = "x" + amount;
        }
        // The item is saved last. The purchase click listener set up in Start reads this field, so
        // clicks report the most recently displayed item.
        htStoreDetails = ht;
    }

    public void RemovePurchasePanel()
    {
    }
}
