// Stand-in for UnityEngine.ParticleSystem: play state and start colour only.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;

		public bool isPlaying { get; private set; }
		public bool isEmitting { get; private set; }

		public void Play() { isPlaying = true; isEmitting = true; }

		public void Stop() { isPlaying = false; isEmitting = false; }
	}
}
