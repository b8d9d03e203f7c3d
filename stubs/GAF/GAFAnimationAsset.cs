// Stand-in for GAF's converted-animation asset: an art placeholder with only a frame count and a frame rate (about 2 s).
using UnityEngine;

namespace GAF.Assets
{
    public class GAFAnimationAsset : ScriptableObject
    {
        public int frameCount = 50;
        public float fps = 25f;

        /// <summary>Length of the clip in seconds.</summary>
        public float duration
        {
            get { return fps > 0 ? frameCount / fps : 0f; }
        }
    }
}
