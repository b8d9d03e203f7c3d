/*
 * Renders one single-product entry of the store list by showing its name, price and promotion
 * badge. The price uses the store-provided string when it is non-null, and otherwise the numeric
 * Price. The purchase button plays the click sound and raises OnPurchaseClick with the HTStore
 * last passed to SetItemDetails.
 */
using System;
using DG.Tweening;
using PELLAVEL.Extension;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game store panel to help create and render Store item in ScrollRect.
/// </summary>
public class GameStorePanel : MonoBehaviour, IStorePanel
{
    public const string CurrencyType = "";

    [SerializeField]
    private Image m_IPromo;
    [SerializeField]
    private Button m_BPurchase;
    [SerializeField]
    private Text m_TLabel;
    [SerializeField]
    private Text m_TPrice;

    private HTStore htStoreDetails;

    public event Action<HTStore> OnPurchaseClick;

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
        // Activating here is what makes a hidden template clone visible once it has data.
        this.gameObject.SetActive(true);
        m_TLabel.text = ht.Name;
        m_TPrice.text = ht.StoreProductPrice == null ? ht.Price.ToString() : ht.StoreProductPrice;
        m_IPromo.gameObject.SetActive(ht.Promotion);
        htStoreDetails = ht;
    }

    public void RemovePurchasePanel()
    {
    }
}
