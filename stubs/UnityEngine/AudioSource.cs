// Part of the engine stand-in: plays clips silently; a clip "plays" for its length (blank clips: one frame), a loop until stopped.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		int m_EndFrame = -1;
		bool m_Playing;

		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool loop;

		public bool isPlaying { get { return m_Playing && (loop || Host.Frame <= m_EndFrame); } }

		public void Play()
		{
			m_Playing = clip != null;
			float len = clip != null ? clip.length : 0f;
			m_EndFrame = Host.Frame + 1 + (int)(len / Time.deltaTime);
		}

		public void Stop() { m_Playing = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
