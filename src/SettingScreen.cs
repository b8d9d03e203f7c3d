/*
 * A settings panel that uses five sliders as on/off switches bound to a DeviceSettingData.
 * Assigning DeviceSetting pushes its flags into the sliders and sets the music and sound-effect
 * volumes. Start wires each slider so that moving it updates the matching flag, applies the volume
 * where one applies, and sends the whole settings object to SettingDelegate. The close and reset
 * buttons play a click sound and then go through the delegate.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingScreen : HTScreen, ISettingScreen
{
    [SerializeField] private Button m_BReset;
    [SerializeField] private Button m_BClose;

    [SerializeField] private Slider m_SMusic;
    [SerializeField] private Slider m_SldSfx;
    [SerializeField] private Slider m_SldNRequest;
    [SerializeField] private Slider m_SldNTournament;
    [SerializeField] private Slider m_SldNStamina;

    /// <summary>
    /// Must be assigned before any slider moves, because every slider listener writes into this
    /// object.
    /// </summary>
    private DeviceSettingData deviceSetting;
    public IScreenSettingDelegate SettingDelegate { private get; set; }
    public DeviceSettingData DeviceSetting
    {
        set
        {
            deviceSetting = value;
            // Once Start has added the listeners, each assignment here that changes a slider's
            // value fires onValueChanged, so the handlers also run and call UpdateSettingRequest.
            m_SMusic.value = deviceSetting.MusicEnable ? 1 : 0;
            m_SldSfx.value = deviceSetting.SfxEnable ? 1 : 0;

            m_SldNRequest.value = deviceSetting.RequestEnable ? 1 : 0;
            m_SldNTournament.value = deviceSetting.TournamentEnable ? 1 : 0;
            m_SldNStamina.value = deviceSetting.StaminaEnable ? 1 : 0;

            MediaManager.Instance.MusicVolume = deviceSetting.MusicEnable ? 1f : 0f;
            MediaManager.Instance.SoundFXVolume = deviceSetting.SfxEnable ? 1f : 0f;
        }
    }

    public override void Start()
    {
        base.Start();

        m_BClose.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            SettingDelegate.CloseSetting();
        });

        m_SMusic.onValueChanged.AddListener((float e) =>
        {
            // A value of 0.9 or more counts as on: 0.95 enables music and 0.5 disables it. The 0
            // and 1 values set by DeviceSetting map straight back to the same flag.
            deviceSetting.MusicEnable = m_SMusic.value >= 0.9f;
            MediaManager.Instance.MusicVolume = deviceSetting.MusicEnable ? 1f : 0f;

            SettingDelegate.UpdateSettingRequest(deviceSetting);
        });

        m_SldSfx.onValueChanged.AddListener((float e) =>
        {
            deviceSetting.SfxEnable = m_SldSfx.value >= 0.9f;
            MediaManager.Instance.SoundFXVolume = deviceSetting.SfxEnable ? 1f : 0f;

            SettingDelegate.UpdateSettingRequest(deviceSetting);
        });

        m_SldNRequest.onValueChanged.AddListener((float e) =>
        {
            deviceSetting.RequestEnable = m_SldNRequest.value >= 0.9f;
            SettingDelegate.UpdateSettingRequest(deviceSetting);
        });

        m_SldNTournament.onValueChanged.AddListener((float e) =>
        {
             deviceSetting.TournamentEnable = m_SldNTournament.value >= 0.9f;
            SettingDelegate.UpdateSettingRequest(deviceSetting);
        });

        m_SldNStamina.onValueChanged.AddListener((float e) =>
        {
             deviceSetting.StaminaEnable = m_SldNStamina.value >= 0.9f;
            SettingDelegate.UpdateSettingRequest(deviceSetting);
        });
			
        m_BReset.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            // The reset request is passed as the callback of HideScreen rather than being called
            // right away.
            HideScreen(true, ()=> SettingDelegate.ResetAccountRequest());
        });
    }
}
