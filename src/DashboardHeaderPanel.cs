/*
 * Shows a player's level, cash, coin, experience, stamina slots and thumbnail in a dashboard
 * header, and turns its button presses into events. UpdatePlayer copies an HTUser into the widgets
 * and keeps it. If it runs before Start, Start replays it once the click listeners are wired. The
 * stamina overlay, extra-stamina label and infinite-stamina icon start hidden in Awake.
 * UpdateExtraStamina and UpdateInfiniteStamina toggle them, while UpdatePlayer only ever switches
 * the infinite state on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PELLAVEL.Extension;

public class DashboardHeaderPanel : MonoBehaviour {
    [SerializeField] Button m_BMenu;
    [SerializeField] Button m_BAddStamina;

    [SerializeField] Image m_PlayerThumbnail;
    [SerializeField] Text m_TLevel;
    [SerializeField] Text m_TCash;
    [SerializeField] Text m_TCoin;
    /// <summary>
    /// m_EnergyList and m_IStamina are read with the same index, so m_IStamina needs at least as
    /// many entries as m_EnergyList has slots.
    /// </summary>
    [SerializeField] GameObject[] m_EnergyList;
    [SerializeField] Slider m_SExp;
    [SerializeField] Text m_TExp;
    [SerializeField] Image[] m_IStamina;
    [SerializeField] Text m_ExtraStamina;
    [SerializeField] Image m_StaminaOverlay;

    [SerializeField] Image m_InfiniteStamina;

    [SerializeField] Animator m_LevelBlinking;
    [SerializeField] Animator m_CashBlinking;
    [SerializeField] Animator m_CoinBlinking;

    public event Action OnMenuClick;
    public event Action OnPlayerThumbnailClick;

    HTUser user;

    private void Awake() {
        m_StaminaOverlay.gameObject.SetActive(false);
        m_ExtraStamina.gameObject.SetActive(false);
        m_InfiniteStamina.gameObject.SetActive(false);
    }

    private void Start() {
        // The thumbnail image gets a Button at runtime so that a tap on it raises
        // OnPlayerThumbnailClick.
        Button _button = m_PlayerThumbnail.gameObject.AddComponent<Button>();
        _button.onClick.AddListener(() => {
            this.OnPlayerThumbnailClick();
        });

        m_BMenu.onClick.AddListener(() => {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            this.OnMenuClick();
        });
        m_BAddStamina.onClick.AddListener(() => {
            this.AddStaminaHandler();
        });
        if (user != null)
        {
            UpdatePlayer(user);
        }
    }

    public void UpdatePlayer(HTUser _user) {
        user = _user;
        m_TLevel.text = "LVL " + user.Level;
        m_TCash.text = user.Cash.ToString("N0");
        m_TCoin.text = user.Coin.ToString("N0");
        m_SExp.value = ((float)user.ExpPoint / user.ExpPointMax);
        // Only the text is capped at 99, not the slider: 450 of 500 shows 0.9 and "90.00%", while
        // 500 of 500 fills the slider but reads "99.00%".
        float _percentage = Mathf.Min(99, ((float)user.ExpPoint / user.ExpPointMax) * 100);
        m_TExp.text = _percentage.ToString("F2") + "%";

        for (var i = 0; i < m_EnergyList.Length; i++)
        {
            // One slot per point of StaminaTotal stays visible. Slots past it are hidden and never
            // shown again by later calls.
            if(i < user.StaminaTotal) {
                // Filled slots, those below StaminaCurrent, are tinted red; the remaining visible
                // slots are grey.
                if(i < user.StaminaCurrent) 
                    m_IStamina[i].color = new Color32(229,48,30,255);
                else
                    m_IStamina[i].color = new Color32(149,165,165,255);
            } else {
                m_EnergyList[i].SetActive(false);
            }
        }

        if (isActiveAndEnabled)
        {
            // A URL without "http" is loaded as a resource path. Otherwise a texture cached on the
            // user from an earlier load is reused before downloading again, and both loaders store
            // their result back on the user.
            if (user.ThumbnailURL.IndexOf("http") == -1)
            {
                m_PlayerThumbnail.LoadImageFromResources(this, user.ThumbnailURL, (Texture2D texture) => { 
                    user.ThumbnailTexture = texture; 
                });
            }
            else if (user.ThumbnailTexture != null)
            {
                m_PlayerThumbnail.sprite = Sprite.Create(user.ThumbnailTexture, new Rect(0, 0, user.ThumbnailTexture.width, user.ThumbnailTexture.height), Vector2.zero);
            }
            else if (gameObject.activeSelf)
            {
                m_PlayerThumbnail.LoadImageFromURL(this, user.ThumbnailURL, -1, -1, (Texture2D _texture) => { 
                        user.ThumbnailTexture = _texture; 
                });
            }
        }

        // Only the true case is handled here, so a user whose unlimited stamina has ended keeps
        // the icon until UpdateInfiniteStamina(0) is called.
        if(user.StaminaUnlimited) {
            UpdateInfiniteStamina(1);
        }
    }

    public void UpdateExtraStamina(int i) {
        // Counts above five show only the excess, so 8 gives "+3"; five or below hides the label
        // and overlay.
        if(i > 5) {
            i -= 5;
            m_StaminaOverlay.gameObject.SetActive(true);
            m_ExtraStamina.gameObject.SetActive(true);
            m_ExtraStamina.text = "+"+i;
        } else if(i <= 5) {
            m_StaminaOverlay.gameObject.SetActive(false);
            m_ExtraStamina.gameObject.SetActive(false);
        }
    }

    public void UpdateInfiniteStamina(int i = 0) {
        // 1 shows the overlay and icon and hides the extra-stamina label. 0 hides the overlay and
        // icon but does not bring the label back. Any other value changes nothing.
        if(i == 1) {
            m_ExtraStamina.gameObject.SetActive(false);
            m_StaminaOverlay.gameObject.SetActive(true);
            m_InfiniteStamina.gameObject.SetActive(true);
        }   else if(i == 0) {
            m_StaminaOverlay.gameObject.SetActive(false);
            m_InfiniteStamina.gameObject.SetActive(false);
        }  
    }


    public void blinkLevel() {
        m_LevelBlinking.SetTrigger("blinking");
    }

    public void blinkCash() {
        m_CashBlinking.SetTrigger("blinking");
    }

    public void blinkCoin() {
        m_CoinBlinking.SetTrigger("blinking");
    }
    /// <summary>
    /// Raised by the add-stamina button.
    /// </summary>
    public event Action AddStaminaHandler;
}
