/*
 * Plays GAF animations from buttons. Start wires each button to showAnimation with its animation
 * type and the m_IsHost flag, and creates the GAFAnimation helper on the main camera. Showing
 * loads and plays the clip, subscribes to its events and hides the parent canvas; stopAnimation,
 * reached from a click, Escape or the stop event, removes the animations and shows the canvas
 * again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using PELLAVEL.Extension;

public class TestGAF : MonoBehaviour
{
	/// <summary>
	/// Passed with every button, so one inspector value applies to all fourteen animation types.
	/// </summary>
	[SerializeField]
	private	bool	m_IsHost;

	[SerializeField]
	private	Button m_BHostAttacking;
	[SerializeField]
	private	Button m_BHostAttackSuccess;
	[SerializeField]
	private	Button m_BHostAttackFail;

	[SerializeField]
	private	Button m_BHostFreeKick;
	[SerializeField]
	private	Button m_BHostFreeKickSuccess;
	[SerializeField]
	private	Button m_BHostFreeKickFail;

	[SerializeField]
	private	Button m_BOffside;

	[SerializeField]
	private	Button m_BPenalty;
	[SerializeField]
	private	Button m_BPenaltySuccess;
	[SerializeField]
	private	Button m_BPenaltyFail;

	[SerializeField]
	private	Button m_BDiving;
	[SerializeField]
	private	Button m_BDivingSuccess;
	[SerializeField]
	private	Button m_BDivingFail;

	[SerializeField]
	private	Button m_BPowerShot;

	GameObject	goAnimation;
	Camera		animationCamera;

	GAFAnimation gafAnimation;

	Canvas m_canvas;

	// Use this for initialization
	void Start () 
	{
		// Each lambda reads m_IsHost when clicked, so a change to the field after Start still
		// takes effect.
		m_BHostAttacking.onClick.AddListener(() => showAnimation(m_IsHost, GAFAnimation.AnimationTypes.ATTACK));
		m_BHostAttackSuccess.onClick.AddListener(() => showAnimation(m_IsHost, GAFAnimation.AnimationTypes.ATTACK_SUCCESS));
		m_BHostAttackFail.onClick.AddListener(() => showAnimation(m_IsHost, GAFAnimation.AnimationTypes.ATTACK_FAIL));
		m_BHostFreeKick.onClick.AddListener(() => showAnimation(m_IsHost, GAFAnimation.AnimationTypes.FREEKICK));
		m_BHostFreeKickSuccess.onClick.AddListener(() => showAnimation(m_IsHost, GAFAnimation.AnimationTypes.FREEKICK_SUCCESS));
		m_BHostFreeKickFail.onClick.AddListener(() => showAnimation(m_IsHost, GAFAnimation.AnimationTypes.FREEKICK_FAIL));
		m_BOffside.onClick.AddListener(() => showAnimation(m_IsHost, GAFAnimation.AnimationTypes.OFFSIDE));
		m_BPenalty.onClick.AddListener(() => showAnimation(m_IsHost, GAFAnimation.AnimationTypes.PENALTY));
		m_BPenaltySuccess.onClick.AddListener(() => showAnimation(m_IsHost, GAFAnimation.AnimationTypes.PENALTY_SUCCESS));
		m_BPenaltyFail.onClick.AddListener(() => showAnimation(m_IsHost, GAFAnimation.AnimationTypes.PENALTY_FAIL));
		m_BDiving.onClick.AddListener(() => showAnimation(m_IsHost, GAFAnimation.AnimationTypes.DIVING));
		m_BDivingSuccess.onClick.AddListener(() => showAnimation(m_IsHost, GAFAnimation.AnimationTypes.DIVING_SUCCESS));
		m_BDivingFail.onClick.AddListener(() => showAnimation(m_IsHost, GAFAnimation.AnimationTypes.DIVING_FAIL));
		m_BPowerShot.onClick.AddListener(() => showAnimation(m_IsHost, GAFAnimation.AnimationTypes.POWER_SHOT));

		// Update reads gafAnimation, and Unity runs Start before the first Update, so it is set by
		// then.
		gafAnimation = new GAFAnimation(Camera.main, this);

		// Found on this object or a parent; it stays hidden while an animation plays.
		m_canvas = GetComponentInParent<Canvas>();
	}

	// Update is called once per frame
	void Update () 
	{
		if(gafAnimation.CurrentMovieClip != null)
		{
			// The mouse counts only on the frame it is pressed, Escape on every frame it is held.
			if(Input.GetMouseButtonDown(0) || Input.GetKey(KeyCode.Escape))
			{
				stopAnimation();
			}
		}
	}

	/// <summary>
	/// Loads the AttackFail asset from Resources without blocking, then logs the request once it
	/// completes.
	/// </summary>
	IEnumerator loadResources()
	{
		ResourceRequest request;

		request = Resources.LoadAsync("Animation/Host/AttackFail");

		while(!request.isDone)
		{
			yield return null;
		}

		Debug.Log(request);
	}

	void showAnimation(bool isHost, GAFAnimation.AnimationTypes animationType)
	{
		gafAnimation.LoadAnimation(isHost, animationType);
		gafAnimation.ShowAnimation(animationType);
		// Unsubscribed first, so one stop event calls the handler once however many shows came before.
		gafAnimation.GAFAnimationEventHandler -= onAnimationEventHandler;
		gafAnimation.GAFAnimationEventHandler += new System.EventHandler<GAFAnimationEvent>(onAnimationEventHandler);
		m_canvas.enabled = false;
	}

	void onAnimationEventHandler (object sender, GAFAnimationEvent e)
	{
		// Only the stop event is handled; other event types are ignored.
		switch(e.EventType)
		{
			case GAFAnimationEvent.EventTypes.ANIMATION_STOP:
				stopAnimation();
				break;
		}
	}

	/// <summary>
	/// Undoes what showAnimation did to the canvas, whether reached from input in Update or from
	/// the stop event.
	/// </summary>
	void stopAnimation()
	{
		gafAnimation.RemoveAllAnimation();

		gameObject.SetActive(true);

		m_canvas.enabled = true;
	}
}
