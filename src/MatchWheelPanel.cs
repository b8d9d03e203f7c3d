/*
 * Turns clicks on six wheel buttons into plain events and slides the panel in and out. Start wires
 * each button to its matching event once. ShowUI activates the object before playing the move-in,
 * and RemoveUI waits for the move-out to finish before hiding it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension;

public class MatchWheelPanel : MonoBehaviour
{

	#region Unity Inspector variables

	[SerializeField]
	private GEAnim m_Animation;
	
	#endregion
	
	public Button m_BSlide, m_BPenalty, m_BFreeKick, m_BOffside, m_BDiving, m_BSpin;
	
	
	public event Action OnSlideClick, OnPenaltyClick, OnFreeKickClick, OnOffsideClick, OnDivingClick, OnSpinClick;

	// Use this for initialization
	void Start ()
	{
        m_BSlide.onClick.AddListener(delegate () {
            OnSlideClick();
        });

        m_BPenalty.onClick.AddListener(delegate () {
            OnPenaltyClick();
        });

        m_BFreeKick.onClick.AddListener(delegate () {
            OnFreeKickClick();
        });

        m_BOffside.onClick.AddListener(delegate () {
            OnOffsideClick();
        });

        m_BDiving.onClick.AddListener(delegate () {
            OnDivingClick();
        });

        m_BSpin.onClick.AddListener(delegate () {
            OnSpinClick();
        });
    }

    public void ShowUI()
    {
        gameObject.SetActive(true);
        m_Animation.MoveIn();
    }

    public void RemoveUI()
    {
        m_Animation.MoveOut();
        StartCoroutine(m_Animation.AnimationComplete(() => {
            gameObject.SetActive(false);
            // Putting the panel back at m_MoveOriginal after it is hidden lets the next ShowUI
            // move in from its starting place.
            gameObject.transform.localPosition = m_Animation.m_MoveOriginal;
        }));
    }

    public void RemoveSpinBtn() {
        m_BSpin.gameObject.SetActive(false);
    }
}
