// Stand-in for the GUI animation asset's GUIAnim: in/out tracks run over game time as coroutines and call the Anim_* virtuals; nothing is drawn.
using System;
using System.Collections;
using UnityEngine;

public class GUIAnim : MonoBehaviour
{
    // Canvas size used for the off-screen edge positions.
    const float ScreenW = 720f, ScreenH = 1280f;

    public GUIAnimTrack m_MoveIn = new GUIAnimTrack { Enable = true };
    public GUIAnimTrack m_MoveOut = new GUIAnimTrack { Enable = true };
    public GUIAnimTrack m_RotationIn = new GUIAnimTrack();
    public GUIAnimTrack m_RotationOut = new GUIAnimTrack();
    public GUIAnimTrack m_ScaleIn = new GUIAnimTrack();
    public GUIAnimTrack m_ScaleOut = new GUIAnimTrack();
    public GUIAnimTrack m_FadeIn = new GUIAnimTrack();
    public GUIAnimTrack m_FadeOut = new GUIAnimTrack();

    /// <summary>Local position at Awake; move-in ends here.</summary>
    public Vector3 m_MoveOriginal;
    Vector3 m_ScaleOriginal = new Vector3(1, 1, 1);
    Vector3 m_RotationOriginal;

    int m_Generation;   // bumped to cancel every running track
    int m_Pending;      // tracks of the current in/out still running
    bool m_PlayingIn;

    void Awake()
    {
        // Own copies, so a clone never shares track state with its template.
        m_MoveIn = m_MoveIn.Copy(); m_MoveOut = m_MoveOut.Copy();
        m_RotationIn = m_RotationIn.Copy(); m_RotationOut = m_RotationOut.Copy();
        m_ScaleIn = m_ScaleIn.Copy(); m_ScaleOut = m_ScaleOut.Copy();
        m_FadeIn = m_FadeIn.Copy(); m_FadeOut = m_FadeOut.Copy();
        Anim_Awake();
    }

    void Start()
    {
        Anim_Start();
    }

    void OnEnable()
    {
        // Coroutines do not survive deactivation; start clean.
        Cancel();
    }

    public void MoveIn()
    {
        MoveIn(eGUIMove.Self);
    }

    /// <summary>Self and CUSTOM play this object only; Children/SelfAndChildren also the GUIAnims below it.</summary>
    public void MoveIn(eGUIMove how)
    {
        if (how != eGUIMove.Children)
        {
            Play(true);
        }
        if (how == eGUIMove.Children || how == eGUIMove.SelfAndChildren)
        {
            foreach (GUIAnim a in Children())
            {
                a.Play(true);
            }
        }
    }

    public void MoveOut()
    {
        MoveOut(eGUIMove.Self);
    }

    public void MoveOut(eGUIMove how)
    {
        if (how != eGUIMove.Children)
        {
            Play(false);
        }
        if (how == eGUIMove.Children || how == eGUIMove.SelfAndChildren)
        {
            foreach (GUIAnim a in Children())
            {
                a.Play(false);
            }
        }
    }

    /// <summary>Stops every track and puts the object back at its original position, scale and rotation.</summary>
    public void Reset()
    {
        Cancel();
        transform.localPosition = m_MoveOriginal;
        transform.localScale = m_ScaleOriginal;
        transform.localEulerAngles = m_RotationOriginal;
    }

    /// <summary>Resets the GUIAnims below this object (not this one).</summary>
    public void ResetAllChildren()
    {
        foreach (GUIAnim a in Children())
        {
            a.Reset();
        }
    }

    public bool IsAnimating()
    {
        foreach (GUIAnimTrack t in Tracks())
        {
            if (t.Running)
            {
                return true;
            }
        }
        return false;
    }

    #region Virtuals (overridden by subclasses)

    public virtual void Anim_Awake()
    {
        m_MoveOriginal = transform.localPosition;
        m_ScaleOriginal = transform.localScale;
        m_RotationOriginal = transform.localEulerAngles;
    }

    public virtual void Anim_Start() { }

    public virtual void Anim_In_Move()
    {
        Vector3 from = PositionOf(m_MoveIn.MoveFrom, m_MoveIn.Position), to = m_MoveOriginal;
        m_MoveIn.BeginPos = from;
        transform.localPosition = from;
        Run(m_MoveIn, k => transform.localPosition = Lerp(from, to, k), Anim_In_MoveComplete);
    }

    public virtual void Anim_In_Rotate()
    {
        Vector3 from = m_RotationIn.Rotation, to = m_RotationOriginal;
        transform.localEulerAngles = from;
        Run(m_RotationIn, k => transform.localEulerAngles = Lerp(from, to, k), Anim_In_RotateComplete);
    }

    public virtual void Anim_In_Scale()
    {
        Vector3 from = m_ScaleIn.ScaleBegin, to = m_ScaleOriginal;
        transform.localScale = from;
        Run(m_ScaleIn, k => transform.localScale = Lerp(from, to, k), Anim_In_ScaleComplete);
    }

    public virtual void Anim_In_Fade()
    {
        // Here the fade track only runs its timer and alpha never changes, unlike the GUIAnim
        // asset, which fades the object's UI graphics. Its completion notice still fires after
        // Delay plus Time.
        Run(m_FadeIn, null, Anim_In_FadeComplete);
    }

    public virtual void Anim_Out_Move()
    {
        Vector3 from = transform.localPosition, to = PositionOf(m_MoveOut.MoveTo, m_MoveOut.Position);
        Run(m_MoveOut, k => transform.localPosition = Lerp(from, to, k), Anim_Out_MoveComplete);
    }

    public virtual void Anim_Out_Rotate()
    {
        Vector3 from = transform.localEulerAngles, to = m_RotationOut.Rotation;
        Run(m_RotationOut, k => transform.localEulerAngles = Lerp(from, to, k), Anim_Out_RotateComplete);
    }

    public virtual void Anim_Out_Scale()
    {
        Vector3 from = transform.localScale, to = m_ScaleOut.ScaleEnd;
        Run(m_ScaleOut, k => transform.localScale = Lerp(from, to, k), Anim_Out_ScaleComplete);
    }

    public virtual void Anim_Out_Fade()
    {
        // Likewise times the fade-out without touching alpha.
        Run(m_FadeOut, null, Anim_Out_FadeComplete);
    }

    // Completion notices: called once the matching track has finished.
    public virtual void Anim_In_MoveComplete() { }
    public virtual void Anim_In_RotateComplete() { }
    public virtual void Anim_In_ScaleComplete() { }
    public virtual void Anim_In_FadeComplete() { }
    public virtual void Anim_In_AllComplete() { }
    public virtual void Anim_Out_MoveComplete() { }
    public virtual void Anim_Out_RotateComplete() { }
    public virtual void Anim_Out_ScaleComplete() { }
    public virtual void Anim_Out_FadeComplete() { }
    public virtual void Anim_Out_AllComplete() { }

    // Idle loops change how a resting object looks only; nothing is drawn here, so they do nothing.
    public virtual void Anim_Idle_ScaleLoop(float delay) { }
    public virtual void Anim_Idle_StopScaleLoop() { }
    public virtual void Anim_Idle_FadeLoop(float delay) { }
    public virtual void Anim_Idle_StopFadeLoop() { }

    #endregion

    void Play(bool moveIn)
    {
        Cancel();
        m_PlayingIn = moveIn;
        GUIAnimTrack move = moveIn ? m_MoveIn : m_MoveOut, rot = moveIn ? m_RotationIn : m_RotationOut;
        GUIAnimTrack scale = moveIn ? m_ScaleIn : m_ScaleOut, fade = moveIn ? m_FadeIn : m_FadeOut;
        // Counted first: a zero-length track completes inside its start call.
        m_Pending = (move.Enable ? 1 : 0) + (rot.Enable ? 1 : 0) + (scale.Enable ? 1 : 0) + (fade.Enable ? 1 : 0);
        int gen = m_Generation;
        if (move.Enable) { if (moveIn) Anim_In_Move(); else Anim_Out_Move(); }
        if (gen == m_Generation && rot.Enable) { if (moveIn) Anim_In_Rotate(); else Anim_Out_Rotate(); }
        if (gen == m_Generation && scale.Enable) { if (moveIn) Anim_In_Scale(); else Anim_Out_Scale(); }
        if (gen == m_Generation && fade.Enable) { if (moveIn) Anim_In_Fade(); else Anim_Out_Fade(); }
        if (gen == m_Generation && m_Pending == 0)
        {
            AllComplete();
        }
    }

    void Run(GUIAnimTrack track, Action<float> apply, Action done)
    {
        track.Running = true;
        StartCoroutine(RunTrack(track, m_Generation, apply, done));
    }

    IEnumerator RunTrack(GUIAnimTrack track, int gen, Action<float> apply, Action done)
    {
        float elapsed = -track.Delay;
        while (true)
        {
            if (elapsed >= 0 && apply != null)
            {
                float k = track.Time > 0 ? Math.Min(1f, elapsed / track.Time) : 1f;
                apply(Ease(track.EaseType, k));
            }
            if (elapsed >= track.Time)
            {
                break;
            }
            yield return null;
            if (gen != m_Generation)
            {
                yield break;
            }
            elapsed += Time.deltaTime;
        }
        track.Running = false;
        done();
        // A completion handler may have started or reset the animation; then this run is over.
        if (gen == m_Generation && --m_Pending == 0)
        {
            AllComplete();
        }
    }

    void AllComplete()
    {
        if (m_PlayingIn) Anim_In_AllComplete(); else Anim_Out_AllComplete();
    }

    void Cancel()
    {
        m_Generation++;
        m_Pending = 0;
        foreach (GUIAnimTrack t in Tracks())
        {
            t.Running = false;
        }
    }

    GUIAnimTrack[] Tracks()
    {
        return new[] { m_MoveIn, m_MoveOut, m_RotationIn, m_RotationOut, m_ScaleIn, m_ScaleOut, m_FadeIn, m_FadeOut };
    }

    System.Collections.Generic.IEnumerable<GUIAnim> Children()
    {
        foreach (GUIAnim a in GetComponentsInChildren<GUIAnim>())
        {
            if (a != this)
            {
                yield return a;
            }
        }
    }

    Vector3 PositionOf(ePosMove where, Vector3 custom)
    {
        Vector3 o = m_MoveOriginal;
        switch (where)
        {
            case ePosMove.LeftScreenEdge: return new Vector3(o.x - ScreenW, o.y, o.z);
            case ePosMove.RightScreenEdge: return new Vector3(o.x + ScreenW, o.y, o.z);
            case ePosMove.UpperScreenEdge: return new Vector3(o.x, o.y + ScreenH, o.z);
            case ePosMove.BottomScreenEdge: return new Vector3(o.x, o.y - ScreenH, o.z);
            case ePosMove.UpperCenter: return new Vector3(0, ScreenH, o.z);
            default: return custom;
        }
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float k)
    {
        return new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k);
    }

    static float Ease(eEaseType type, float k)
    {
        switch (type)
        {
            case eEaseType.Linear: return k;
            case eEaseType.EaseInQuad: return k * k;
            case eEaseType.EaseInOutQuad: return k < 0.5f ? 2 * k * k : 1 - 2 * (1 - k) * (1 - k);
            default: return 1 - (1 - k) * (1 - k);
        }
    }
}
