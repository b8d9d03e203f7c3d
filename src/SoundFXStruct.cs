// One entry of MediaManager's serialized sound list.
using UnityEngine;
using System;

/// <summary>
/// Pairs a sound type with its clip. A struct, so a lookup that finds nothing yields an entry
/// with a null clip instead of throwing.
/// </summary>
[Serializable]
public struct SoundFXStruct {
    public MediaManager.SoundFXTypes m_SoundFXType;
    public AudioClip m_audioClip;
}
