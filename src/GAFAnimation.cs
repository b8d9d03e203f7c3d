// Loads, shows and stops the match cut-scenes through the GAF player.
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GAF.Assets;
using GAF.Core;

/// <summary>
/// Holds one movie clip per loaded animation, under the given camera, and plays one at a time.
/// A shown clip raises ANIMATION_START, and ANIMATION_STOP once it has played to its end (watched
/// by a coroutine on the given behaviour). StopAnimation and RemoveAllAnimation raise nothing, so
/// a stop handler may call them.
/// </summary>
public class GAFAnimation
{
    public event EventHandler<GAFAnimationEvent> GAFAnimationEventHandler;

    Camera animationCamera;
    MonoBehaviour owner;
    Dictionary<AnimationTypes, GAFMovieClip> clips = new Dictionary<AnimationTypes, GAFMovieClip>();
    AnimationTypes lastLoaded;
    Coroutine watcher;

    public GAFAnimation(Camera camera, MonoBehaviour owner)
    {
        this.animationCamera = camera;
        this.owner = owner;
    }

    /// <summary>
    /// The clip shown last; null before the first show and after RemoveAllAnimation.
    /// </summary>
    public GAFMovieClip CurrentMovieClip { get; private set; }

    /// <summary>
    /// True once the last loaded animation has been shown.
    /// </summary>
    public bool Played { get; private set; }

    /// <summary>
    /// Loads "GAF/Host/TYPE" or "GAF/Guest/TYPE" (e.g. "GAF/Host/ATTACK") into a hidden clip, once
    /// per type, and makes it the one ShowAnimation() plays.
    /// </summary>
    public void LoadAnimation(bool isHost, AnimationTypes type)
    {
        if (!clips.ContainsKey(type))
        {
            string path = "GAF/" + (isHost ? "Host" : "Guest") + "/" + type;
            GAFAnimationAsset asset = Resources.Load<GAFAnimationAsset>(path);
            GameObject go = new GameObject(path);
            if (animationCamera != null)
            {
                go.transform.SetParent(animationCamera.transform);
            }
            GAFMovieClip clip = go.AddComponent<GAFMovieClip>();
            clip.initialize(asset);
            go.SetActive(false);
            clips[type] = clip;
        }
        lastLoaded = type;
        Played = false;
    }

    /// <summary>
    /// Shows the animation loaded last.
    /// </summary>
    public void ShowAnimation()
    {
        ShowAnimation(lastLoaded);
    }

    /// <summary>
    /// Hides the other clips and plays this one; a type that was not loaded shows nothing.
    /// </summary>
    public void ShowAnimation(AnimationTypes type)
    {
        GAFMovieClip clip;
        if (!clips.TryGetValue(type, out clip))
        {
            Debug.LogWarning("GAFAnimation: " + type + " is not loaded");
            return;
        }
        StopAnimation();
        foreach (GAFMovieClip other in clips.Values)
        {
            other.gameObject.SetActive(other == clip);
        }
        CurrentMovieClip = clip;
        if (type == lastLoaded)
        {
            Played = true;
        }
        clip.play();
        raise(GAFAnimationEvent.EventTypes.ANIMATION_START);
        watcher = owner.StartCoroutine(watch(clip));
    }

    /// <summary>
    /// Stops the clip shown without raising ANIMATION_STOP.
    /// </summary>
    public void StopAnimation()
    {
        if (watcher != null)
        {
            if (owner != null)
            {
                owner.StopCoroutine(watcher);
            }
            watcher = null;
        }
        if (CurrentMovieClip != null)
        {
            CurrentMovieClip.stop();
        }
    }

    /// <summary>
    /// Stops and destroys every loaded clip.
    /// </summary>
    public void RemoveAllAnimation()
    {
        StopAnimation();
        foreach (GAFMovieClip clip in clips.Values)
        {
            if (clip != null)
            {
                UnityEngine.Object.Destroy(clip.gameObject);
            }
        }
        clips.Clear();
        CurrentMovieClip = null;
    }

    IEnumerator watch(GAFMovieClip clip)
    {
        yield return null;
        while (clip != null && clip.isPlaying())
        {
            yield return null;
        }
        watcher = null;
        if (clip == CurrentMovieClip)
        {
            raise(GAFAnimationEvent.EventTypes.ANIMATION_STOP);
        }
    }

    void raise(GAFAnimationEvent.EventTypes eventType)
    {
        if (GAFAnimationEventHandler != null)
        {
            GAFAnimationEventHandler(this, new GAFAnimationEvent(eventType));
        }
    }

    public enum AnimationTypes
    {
        ATTACK,
        ATTACK_SUCCESS,
        ATTACK_FAIL,
        DIVING,
        DIVING_SUCCESS,
        DIVING_FAIL,
        FREEKICK,
        FREEKICK_SUCCESS,
        FREEKICK_FAIL,
        OFFSIDE,
        PENALTY,
        PENALTY_SUCCESS,
        PENALTY_FAIL,
        POWER_SHOT
    }
}
