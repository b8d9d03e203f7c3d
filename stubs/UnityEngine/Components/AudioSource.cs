// Stand-in for Unity's UnityEngine.AudioSource: holds clip, volume and loop; no sound. A looping clip plays until stopped, a single play ends after its frame.
namespace UnityEngine
{
	public class AudioBehaviour : Behaviour { }

	public sealed class AudioSource : AudioBehaviour
	{
		private bool m_Playing;
		private bool m_Paused;
		private int m_PlayFrame;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		public bool isPlaying
		{
			get { return m_Playing && !m_Paused && (loop || Time.frameCount <= m_PlayFrame); }
		}

		// As in Unity, playing without a clip does nothing.
		public void Play()
		{
			m_Paused = false;
			m_Playing = clip != null;
			m_PlayFrame = Time.frameCount;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
		}

		public void Pause()
		{
			m_Paused = m_Playing;
		}

		public void UnPause()
		{
			m_Paused = false;
		}
	}
}
