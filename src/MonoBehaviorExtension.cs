/*
 * Creates UI panel objects under a parent: a new GameObject with a RectTransform whose offsets are
 * zeroed so it fills its anchor region, optionally with an Image.
 */
using UnityEngine;
using UnityEngine.UI;

public static class MonoBehaviorExtension
{
    public static RectTransform CreatePanel(this Transform _parent, string _name, Vector2 _anchorMin, Vector2 _anchorMax, Vector2 _pivot, bool createImage = false)
    {
        GameObject _obj = new GameObject(_name);
        _obj.transform.SetParent(_parent);
        RectTransform _kid = _obj.AddComponent<RectTransform>();
        _kid.anchorMin = _anchorMin;
        _kid.anchorMax = _anchorMax;
        _kid.anchoredPosition3D = new Vector3(0, 0, 0);
        _kid.anchoredPosition = new Vector2(0, 0);
        // With zero offsets and sizeDelta the rect's edges sit exactly on the anchors, so anchors
        // (0,0) to (1,1) fill the parent.
        _kid.offsetMin = new Vector2(0, 0);
        _kid.offsetMax = new Vector2(0, 0);
        _kid.localPosition = new Vector3(0, 0, 0);
        _kid.sizeDelta = new Vector2(0, 0);
        _kid.localScale = new Vector3(1, 1, 1);
        _kid.pivot = _pivot;
        if(createImage == true)
        {
            _obj.AddComponent<CanvasRenderer>();
            _obj.AddComponent<Image>();
        }
        return _kid;
    }

    public static RectTransform CreatePanel(this Transform _parent, string _name, bool createImage = false)
    {
        // Full-stretch anchors with the pivot at the bottom left.
        return CreatePanel(_parent, _name, Vector2.zero, Vector2.one, Vector2.zero, createImage);
    }
}
