// Stand-in for Unity's UnityEngine.ParticleSystem: Play/Stop set isPlaying; no particles.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
