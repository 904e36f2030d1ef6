// Part of the engine stand-in: plays a named clip for a few frames (no clips exist); looping ones until stopped.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		internal const int PlayFrames = 5;
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		string m_Playing;
		int m_StartFrame;

		public AnimationClip clip;
		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!m_States.TryGetValue(name ?? "", out s))
				{
					m_States[name ?? ""] = s = new AnimationState();
					s.m_Name = name;
					s.wrapMode = wrapMode;
				}
				return s;
			}
		}

		public bool Play() { return Play(clip != null ? clip.name : ""); }
		public bool Play(string animation)
		{
			m_Playing = animation ?? "";
			m_StartFrame = Host.Frame;
			this[m_Playing].enabled = true;
			return true;
		}

		public void Stop() { m_Playing = null; }
		public void Stop(string name) { if (m_Playing == name) m_Playing = null; }

		public bool isPlaying
		{
			get
			{
				if (m_Playing == null) return false;
				AnimationState s = this[m_Playing];
				if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong) return true;
				if (Host.Frame - m_StartFrame >= PlayFrames) { m_Playing = null; s.enabled = false; }
				return m_Playing != null;
			}
		}

		public bool IsPlaying(string name) { return isPlaying && m_Playing == name; }
	}
}
