// Part of the engine stand-in: a particle effect (none drawn); it plays for its duration, a loop until stopped.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool m_Playing;
		int m_StartFrame;

		public float startSize = 1f;
		public float duration = 1f;
		public bool loop;

		public float time
		{
			get { return m_Playing ? (Host.Frame - m_StartFrame) * Time.deltaTime : 0f; }
			set { m_StartFrame = Host.Frame - (int)(value / Time.deltaTime); }
		}

		public bool isPlaying { get { return m_Playing && (loop || time < duration); } }

		public void Play() { m_Playing = true; m_StartFrame = Host.Frame; }
		public void Stop() { m_Playing = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public bool IsAlive() { return isPlaying; }
	}
}
