// Stand-in for the GUI animation asset's enums and per-track settings (m_MoveIn, m_ScaleOut ...); values only.
using System;
using UnityEngine;

public enum ePosMove
{
    SelfPosition, LeftScreenEdge, RightScreenEdge, UpperScreenEdge, BottomScreenEdge, UpperCenter
}

public enum eGUIMove
{
    Self, Children, SelfAndChildren, CUSTOM
}

public enum eEaseType
{
    Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad
}

/// <summary>
/// One in or out track. Move tracks use MoveFrom/BeginPos (in) or MoveTo/Position (out), scale tracks
/// ScaleBegin (in) or ScaleEnd (out), rotation tracks Rotation; fade tracks only time.
/// </summary>
[Serializable]
public class GUIAnimTrack
{
    public bool Enable;
    public eEaseType EaseType = eEaseType.EaseOutQuad;
    public float Time = 0.5f;
    public float Delay;
    public ePosMove MoveFrom = ePosMove.UpperScreenEdge;
    public ePosMove MoveTo = ePosMove.UpperScreenEdge;
    public Vector3 Position;
    public Vector3 BeginPos;
    public Vector3 ScaleBegin;
    public Vector3 ScaleEnd;
    public Vector3 Rotation;

    [NonSerialized] internal bool Running;

    internal GUIAnimTrack Copy()
    {
        GUIAnimTrack t = (GUIAnimTrack)MemberwiseClone();
        t.Running = false;
        return t;
    }

    /// <summary>True while the track is not playing.</summary>
    public bool Done
    {
        get { return !Running; }
    }
}
