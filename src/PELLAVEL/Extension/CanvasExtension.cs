/*
 * Builds UI panels, loads textures into UI Images, and lays out scroll lists from template rows.
 * The image loaders run as coroutines on a caller-supplied MonoBehaviour and stop early if it is
 * destroyed or disabled; LoadImage picks the Resources or web loader by the path. The scroll
 * helpers duplicate each template row, let a callback fill it, stack the copies and size the
 * ScrollRect content to fit. The vertical helper can also register a scroll listener, kept in a
 * static dictionary per ScrollRect, that shows only the rows near the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PELLAVEL.Extension
{
    public static class CanvasExtension 
    {
        static Vector2 vector2Zero = new Vector2(0, 0);
        static Vector3 vector3Zero = new Vector3(0, 0, 0);
        static Vector3 vector3One = new Vector3(1, 1, 1);
        /// <summary>
        /// Holds the hide/show listener last registered on each ScrollRect, so the next vertical
        /// layout call can remove it before adding its own.
        /// </summary>
        static Dictionary<ScrollRect, UnityEngine.Events.UnityAction<Vector2>> hideListeners = new Dictionary<ScrollRect, UnityEngine.Events.UnityAction<Vector2>>();

        /// <summary>
        /// When image is given, a fresh Image is added and its declared properties and fields are
        /// copied from it by the AddComponent overload in TransformExtension; the given Image
        /// itself is not attached.
        /// </summary>
        public static RectTransform CreatePanel(this Transform parent, string name, Vector2 anchorMin, Vector2 anchorMax, Vector2 pivot, Image image = null)
        {
            GameObject div = new GameObject(name);
            div.transform.SetParent(parent);
            
            RectTransform rect = div.AddComponent<RectTransform>();
            
            rect.anchorMin = anchorMin;
            rect.anchorMax = anchorMax;
            rect.anchoredPosition3D = vector3Zero;
            rect.anchoredPosition = vector2Zero;
            rect.offsetMin = vector2Zero;    //left, bottom
            rect.offsetMax = vector2Zero;    //right, top
            rect.localPosition = vector3Zero;
            rect.sizeDelta = vector3Zero;
            rect.localScale = vector3One;
            rect.pivot = pivot;
            if (image != null)
            {
                div.AddComponent<CanvasRenderer>();
                div.AddComponent<Image>(image);
            }
            
            return rect;
        }

        public static RectTransform CreatePanel(this Transform parent, string name, Image image = null)
        {
            // Stretches over the whole parent with a centred pivot.
            return CreatePanel(parent, name, Vector2.zero, Vector2.one, new Vector2(0.5f, 0.5f), image);
        }

        public static void LoadImageFromURL(this Image image, MonoBehaviour container, string url, int imgWidth = -1, int imgHeight = -1, Action<Texture2D> callback = null)
        {
            // A null or empty url does nothing, and no callback runs.
            if (!string.IsNullOrEmpty(url))
            {
                // The coroutine belongs to container, so stopping or destroying that component
                // ends the load.
                container.StartCoroutine(loadImageFromURLAsync(container, image, url, imgWidth, imgHeight, callback));
            }
        }

        static IEnumerator loadImageFromURLAsync(MonoBehaviour container, Image image, string url, int imgWidth = -1, int imgHeight = -1, Action<Texture2D> callback = null)
        {
            if(url == null)
            {
                yield break;
            }

            WWW www = new WWW(url);

            // Polls once per frame and gives up silently, without the callback, if container is
            // destroyed or disabled before the download finishes.
            while (!www.isDone)
            {
                if(container == null || container.isActiveAndEnabled == false)
                {
                    yield break;
                }
                yield return 0;
            }

            // A failed download is only logged; the image keeps its sprite and the callback is skipped.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                yield break;
            }

            try
            {
                // The 1x1 texture is only a placeholder; LoadImageIntoTexture resizes it to the
                // downloaded image.
                Texture2D tempTexture = new Texture2D(1, 1);
                www.LoadImageIntoTexture(tempTexture);

                // A value of -1 means the texture's own size: a 256x128 download with both sizes
                // left at -1 gives the rect (0, 0, 256, 128).
                if (imgWidth == -1)
                {
                    imgWidth = tempTexture.width;
                }

                if (imgHeight == -1)
                {
                    imgHeight = tempTexture.height;
                }

                // The sprite covers the requested size, by default the whole texture, with its pivot
                // at the bottom left.
                image.sprite = Sprite.Create(tempTexture, new Rect(0, 0, imgWidth, imgHeight), Vector2.zero);

                if (callback != null)
                {
                    callback(tempTexture);
                }
            }
            catch(Exception e)
            {
                // Exceptions from decoding, sprite creation or the callback are logged and not
                // rethrown.
                Debug.LogException(e);
            }
        }

        public static void LoadImageFromResources(this Image image, MonoBehaviour container, string path, Action<Texture2D> callback = null)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // As with the URL loader, an empty path does nothing and the coroutine runs on
                // container.
                container.StartCoroutine(loadImageFromResourcesAsync(container, image, path, callback));
            }
        }

        static IEnumerator loadImageFromResourcesAsync(MonoBehaviour container, Image image, string path, Action<Texture2D> callback = null)
        {
            ResourceRequest request = Resources.LoadAsync(path);
            
            // Waits until progress passes 0.99, which a finished request reports as 1, and
            // abandons the load if container goes away.
            while (request.progress <= 0.99f)
            {
                if (container == null || container.isActiveAndEnabled == false)
                {
                    yield break;
                }
                yield return 0;
            }
            
            try
            {
                // If the asset is missing or is not a Texture2D, the as cast gives null and
                // reading its width throws, which the catch below logs.
                Texture2D tempTexture = request.asset as Texture2D;

                image.sprite = Sprite.Create(tempTexture, new Rect(0, 0, tempTexture.width, tempTexture.height), Vector2.zero);

                if (callback != null)
                {
                    callback(tempTexture);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static void LoadImage(this Image image, MonoBehaviour container, string path, Action<Texture2D> callback = null)
        {
            // Any path containing http anywhere, such as a web address, goes to the URL loader;
            // everything else is treated as a Resources path. A null path throws here.
            if(path.IndexOf("http") == -1)
            {
                LoadImageFromResources(image, container, path, callback);
            }
            else
            {
                LoadImageFromURL(image, container, path, -1, -1, callback);
            }            
        }
        
        public static void UpdateScrollVecticalContent(this ScrollRect scrollRect, RectTransform source, int length, Action<RectTransform,int> updateContent, int padding = 0, bool hideObject = false)
        {
            // Repeats the single template length times, so the array overload can treat every row
            // alike.
            RectTransform[] _sources = new RectTransform[length];
            for (int i = 0; i < length; i++)
            {
                _sources[i] = source;
            }
            UpdateScrollVecticalContent(scrollRect, _sources, length, updateContent, padding, hideObject);
        }

        public static void UpdateScrollVecticalContent(this ScrollRect scrollRect, RectTransform[] sources, int length, Action<RectTransform, int> updateContent, int padding, bool hideObject = false)
        {
            // A length of zero or less changes nothing, not even the content size.
            if(length > 0)
            {
                // Rows stack downward from the first template's local position.
                Vector2 pos = new Vector2(sources[0].localPosition.x, sources[0].localPosition.y);
                RectTransform[] contentRects = new RectTransform[length];
                for (int i = 0; i < length; i++)
                {
                    // Duplicate keeps the template's parent and position. The copy is filled by
                    // updateContent before its height is read, so the callback may resize the row.
                    RectTransform item = (RectTransform)sources[i].Duplicate();
                    updateContent(item, i);

                    item.localPosition = pos;
                    // With the first row at y = 0, heights of 100 and padding 10, rows land at 0,
                    // -110 and -220, and pos.y ends at -330.
                    pos.y -= (item.rect.height + padding);
                    item.gameObject.SetActive(true);
                    contentRects[i] = item;
                }
                // Content takes the scroll view's width and the stacked height, 330 in that
                // example, and is moved back to its parent's origin. Rows from earlier calls are
                // not removed here.
                pos = new Vector2(((RectTransform)scrollRect.transform).rect.width, Mathf.Abs(pos.y));
                scrollRect.content.sizeDelta = pos;
                scrollRect.content.localPosition = vector3Zero;


                //ScrollRect might has problem when content size is bigger than 33xxx
                //To fix this problem: we have to hide/show the object when user scrolling
                if (hideObject)
                {
                    // Each call with hideObject replaces the listener of the previous call on the
                    // same scroll view, so only the current rows are shown and hidden.
                    UnityEngine.Events.UnityAction<Vector2> previous;
                    if (hideListeners.TryGetValue(scrollRect, out previous))
                    {
                        scrollRect.onValueChanged.RemoveListener(previous);
                    }
                    // The lambda captures this call's contentRects, so it shows and hides only
                    // these rows. It runs on every scroll change, so all rows stay active until
                    // the first scroll.
                    hideListeners[scrollRect] = (Vector2 call) => {
                        for (int i = 0; i < contentRects.Length; i++)
                        {
                            // The view's top and bottom in the content's own space: the content's
                            // offset is undone, and the view's height is the visible span.
                            Vector3 topY = scrollRect.content.TransformPoint(new Vector3(0, -scrollRect.content.localPosition.y + contentRects[i].rect.height, 0));
                            Vector3 bottomY= scrollRect.content.TransformPoint(new Vector3(0, -scrollRect.content.localPosition.y - ((RectTransform)scrollRect.transform).rect.height, 0));
                            // A row stays active only while its world y lies strictly between the
                            // two bounds.
                            contentRects[i].gameObject.SetActive(contentRects[i].transform.position.y < topY.y && contentRects[i].transform.position.y > bottomY.y);
                        }
                    };
                    scrollRect.onValueChanged.AddListener(hideListeners[scrollRect]);
                }
            }
        }

        public static void UpdateScrollHorizontalContent(this ScrollRect scrollRect, RectTransform source, int length, Action<RectTransform, int> updateContent, int padding, bool hideObject = false)
        {
            RectTransform[] _sources = new RectTransform[length];
            for (int i = 0; i < length; i++)
            {
                _sources[i] = source;
            }
            UpdateScrollHorizontalContent(scrollRect, _sources, length, updateContent, padding, hideObject);
        }

        public static void UpdateScrollHorizontalContent(this ScrollRect scrollRect, RectTransform[] sources, int length, Action<RectTransform, int> updateContent, int padding, bool hideObject = false)
        {
            if (length <= 0)
            {
                return;
            }

            // Rows run rightward from the first template's position: with a start of 0, widths of
            // 80 and padding 5 place them at x = 0, 85 and 170, and pos.x ends at 255.
            Vector2 pos = new Vector2(sources[0].localPosition.x, sources[0].localPosition.y);
            RectTransform[] contentRects = new RectTransform[length];
            for (int i = 0; i < length; i++)
            {
                RectTransform item = (RectTransform)sources[i].Duplicate();
                updateContent(item, i);

                item.localPosition = pos;
                pos.x += (item.rect.width + padding);
                item.gameObject.SetActive(true);
                contentRects[i] = item;
            }

            // Content takes the stacked width and the scroll view's height, then returns to its
            // parent's origin.
            pos = new Vector2(Mathf.Abs(pos.x), ((RectTransform)scrollRect.transform).rect.height);
            scrollRect.content.sizeDelta = pos;
            scrollRect.content.localPosition = vector3Zero;
        }
    }

}
