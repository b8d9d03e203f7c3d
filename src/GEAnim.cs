/*
 * Extends GUIAnim by passing each move, rotate, scale, fade and idle-loop step straight to the
 * base implementation, and by turning the end of the move-in and move-out tracks into public
 * events. The other completion hooks and Anim_Start are overridden with empty bodies, so the base
 * versions of those methods never run for this type. Disabling the object stops its coroutines and
 * resets its children.
 */
using UnityEngine;

public class GEAnim : GUIAnim
{
    /// <summary>
    /// Both events start with an empty handler, so they can be raised below without a null check
    /// even when nothing has subscribed.
    /// </summary>
    public event System.Action OnAnimMoveInComplete = () => { };
    public event System.Action OnAnimMoveOutComplete = () => { };

    //--------------------ANIMATION SET--------------------
    #region Animation Set

    public override void Anim_Awake()
    {
        base.Anim_Awake();
    }

    public override void Anim_Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// StopAllCoroutines halts only coroutines started on this component; a GUIAnimLoop on the same
    /// object keeps its own loop running.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
        ResetAllChildren();
    }

    public override void Anim_In_Move()
    {
        base.Anim_In_Move();
    }

    /// <summary>
    /// Raises the event instead of running the base completion hook.
    /// </summary>
    public override void Anim_In_MoveComplete()
    {
        OnAnimMoveInComplete();
    }

    public override void Anim_In_Rotate()
    {
        base.Anim_In_Rotate();
    }

    public override void Anim_In_RotateComplete()
    {
    }

    public override void Anim_In_Scale()
    {
        base.Anim_In_Scale();
    }

    public override void Anim_In_ScaleComplete()
    {
    }

    public override void Anim_In_Fade()
    {
        base.Anim_In_Fade();
    }

    public override void Anim_In_FadeComplete()
    {
    }

    public override void Anim_In_AllComplete()
    {
    }

    public override void Anim_Out_Move()
    {
        base.Anim_Out_Move();
    }

    /// <summary>
    /// Raises the event instead of running the base completion hook.
    /// </summary>
    public override void Anim_Out_MoveComplete()
    {
        OnAnimMoveOutComplete();
    }

    public override void Anim_Out_Rotate()
    {
        base.Anim_Out_Rotate();
    }

    public override void Anim_Out_RotateComplete()
    {
    }

    public override void Anim_Out_Scale()
    {
        base.Anim_Out_Scale();
    }

    public override void Anim_Out_ScaleComplete()
    {
    }

    public override void Anim_Out_Fade()
    {
        base.Anim_Out_Fade();
    }

    public override void Anim_Out_FadeComplete()
    {
    }

    public override void Anim_Out_AllComplete()
    {
    }

    public override void Anim_Idle_ScaleLoop(float delay)
    {
        base.Anim_Idle_ScaleLoop(delay);
    }

    public override void Anim_Idle_StopScaleLoop()
    {
        base.Anim_Idle_StopScaleLoop();
    }

    public override void Anim_Idle_FadeLoop(float delay)
    {
        base.Anim_Idle_FadeLoop(delay);
    }

    public override void Anim_Idle_StopFadeLoop()
    {
        base.Anim_Idle_StopFadeLoop();
    }

    #endregion
}
