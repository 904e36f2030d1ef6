// Part of the engine stand-in: a running coroutine and the scheduler that resumes coroutines each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		object m_Wait;
		int m_Frame;
		bool m_InEof;
		float m_Until;
		readonly List<Coroutine> m_Waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Routine = routine;
			s_Running.Add(this);
		}

		bool OwnerAlive { get { return !m_Owner.m_Destroyed && m_Owner.m_GameObject != null && m_Owner.m_GameObject.activeInHierarchy; } }

		internal void Step()
		{
			if (m_Done) return;
			if (!OwnerAlive) { Kill(); return; }
			bool more;
			try { more = m_Routine.MoveNext(); }
			catch (Exception ex) { Debug.LogException(ex); more = false; }
			if (!more) { Finish(); return; }
			object y = m_Routine.Current;
			m_Frame = Host.Frame;
			m_InEof = Host.s_InEndOfFrame;
			if (y is IEnumerator e) y = m_Owner.StartCoroutine(e);
			if (y is Coroutine c)
			{
				if (c.m_Done) y = null;
				else c.m_Waiters.Add(this);
			}
			if (y is WaitForSeconds w) m_Until = Time.time + w.m_Seconds;
			m_Wait = y;
		}

		void Finish()
		{
			Kill();
			foreach (Coroutine p in m_Waiters.ToArray())
				if (p.m_Wait == this && !p.m_Done) p.Step();
		}

		void Kill() { m_Done = true; s_Running.Remove(this); }

		bool Ready(bool eof)
		{
			object w = m_Wait;
			if (w is WaitForEndOfFrame) return eof && (Host.Frame > m_Frame || !m_InEof);
			if (eof || w is Coroutine) return false;
			if (w is WaitForSeconds) return Host.Frame > m_Frame && Time.time >= m_Until - 0.0001f;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			return Host.Frame > m_Frame;
		}

		// Resumes every coroutine whose wait is over (eof: the end-of-frame pass).
		internal static void RunPhase(bool eof)
		{
			foreach (Coroutine c in s_Running.ToArray())
			{
				if (c.m_Done) continue;
				if (!c.OwnerAlive) c.Kill();
				else if (c.Ready(eof)) c.Step();
			}
		}

		internal static void StopWhere(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_Running.ToArray()) if (match(c)) c.Kill();
		}
	}
}
