// Stand-in for GAF's movie clip player: plays an asset for its length in game time, then stops; nothing is drawn.
using GAF.Assets;
using UnityEngine;

namespace GAF.Core
{
    public class GAFMovieClip : MonoBehaviour
    {
        GAFAnimationAsset m_Asset;
        float m_Time;
        bool m_Playing;

        public void initialize(GAFAnimationAsset asset)
        {
            m_Asset = asset;
            m_Time = 0f;
            m_Playing = false;
        }

        /// <summary>Starts or resumes; a clip that has reached its end starts over.</summary>
        public void play()
        {
            if (m_Asset == null)
            {
                Debug.LogWarning("GAFMovieClip: play() before initialize()");
                return;
            }
            if (m_Time >= m_Asset.duration)
            {
                m_Time = 0f;
            }
            m_Playing = true;
        }

        public void stop()
        {
            m_Playing = false;
            m_Time = 0f;
        }

        public bool isPlaying()
        {
            return m_Playing;
        }

        void Update()
        {
            if (!m_Playing)
            {
                return;
            }
            m_Time += Time.deltaTime;
            if (m_Asset == null || m_Time >= m_Asset.duration)
            {
                m_Playing = false;
            }
        }
    }
}
