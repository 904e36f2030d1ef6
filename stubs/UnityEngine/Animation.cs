// Part of the engine stand-in: plays a named clip for a few frames (clips are blank); looping ones until stopped.
// A clip added by name that plays through sends its events, once, to the object's scripts (SendMessage), in the
// frame's animation step (after Update) or when isPlaying is asked first.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		internal const int PlayFrames = 5;
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		string m_Playing;
		int m_StartFrame;
		List<KeyValuePair<string, AnimationClip>> m_Clips = new List<KeyValuePair<string, AnimationClip>>();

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

		public void AddClip(AnimationClip clip, string newName) { m_Clips.Add(new KeyValuePair<string, AnimationClip>(newName, clip)); }

		public AnimationClip GetClip(string name)
		{
			foreach (var c in m_Clips) if (c.Key == name) return c.Value;
			return null;
		}

		public bool Play() { return Play(clip != null ? clip.name : ""); }
		public bool Play(string animation)
		{
			m_Playing = animation ?? "";
			m_StartFrame = Host.Frame;
			this[m_Playing].enabled = true;
			AnimationClip c = GetClip(m_Playing);
			if (c != null && c.m_Events.Count > 0 && !Host.s_Animations.Contains(this)) Host.s_Animations.Add(this);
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
				if (Host.Frame - m_StartFrame < PlayFrames) return true;
				AnimationClip played = GetClip(m_Playing);
				m_Playing = null;
				s.enabled = false;
				if (played != null)
					foreach (AnimationEvent e in played.m_Events)
						foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) mb.SendMsg(e.functionName);
				return false;
			}
		}

		public bool IsPlaying(string name) { return isPlaying && m_Playing == name; }
	}
}
