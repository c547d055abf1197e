// Stand-in for UnityEngine.AudioSource and AudioClip: playback state only, nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }

		// Seconds; 0 plays until stopped.
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		bool m_Playing;
		float m_End;

		/// Playing from Play until Stop, or until a clip with a length has run out (unless looping).
		public bool isPlaying
		{
			get { return m_Playing && (loop || clip == null || clip.length <= 0f || Time.time < m_End); }
		}

		public void Play()
		{
			m_Playing = true;
			m_End = Time.time + (clip == null ? 0f : clip.length / System.Math.Max(Mathf.Abs(pitch), 0.01f));
		}

		public void Stop() { m_Playing = false; }
	}
}
