// Part of the engine stand-in: script base; messages (Awake, Start, Update...) are found by name, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awake;
		internal bool m_EnableCalled;
		internal bool m_Started;

		internal override void OnActivated()
		{
			if (Host.Building) return;
			if (!m_Awake)
			{
				m_Awake = true;
				SendMsg("Awake");
			}
			if (m_Enabled && !m_EnableCalled && !m_Destroyed && m_GameObject.activeInHierarchy)
			{
				m_EnableCalled = true;
				SendMsg("OnEnable");
			}
		}

		internal override void OnDeactivated()
		{
			if (!m_EnableCalled) return;
			m_EnableCalled = false;
			SendMsg("OnDisable");
		}

		internal override void Dispose()
		{
			if (m_Destroyed) return;
			if (m_Awake) SendMsg("OnDestroy");
			m_Destroyed = true;
		}

		// ---- messages ----
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> d;
			if (!s_Methods.TryGetValue(type, out d)) s_Methods[type] = d = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (d.TryGetValue(name, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1) { m = mi; if (mi.GetParameters().Length == 0) break; }
			d[name] = m;
			return m;
		}

		internal bool HasMsg(string name) { return FindMethod(GetType(), name) != null; }

		// Calls the message method if the script has one; an exception is logged and the loop goes on.
		internal void SendMsg(string name, object arg = null)
		{
			MethodInfo m = FindMethod(GetType(), name);
			if (m == null) return;
			bool one = m.GetParameters().Length == 1;
			if (one && arg == null) return;
			try
			{
				object r = m.Invoke(this, one ? new[] { arg } : null);
				if (r is IEnumerator e) StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
		}

		/// <summary>
		/// A message that no script handles is silently ignored here, while Unity's default
		/// SendMessage logs a no-receiver error.
		/// </summary>
		public void SendMessage(string methodName) { SendMsgAll(methodName, null); }
		public void SendMessage(string methodName, object value) { SendMsgAll(methodName, value); }

		void SendMsgAll(string methodName, object value)
		{
			foreach (MonoBehaviour mb in m_GameObject.GetComponents<MonoBehaviour>()) mb.SendMsg(methodName, value);
		}

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = FindMethod(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			Coroutine co = StartCoroutine(e);
			if (co != null) co.m_MethodName = methodName;
			return co;
		}

		public void StopCoroutine(string methodName) { Coroutine.StopWhere(c => c.m_Owner == this && c.m_MethodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Coroutine.StopWhere(c => c.m_Owner == this && c.m_Routine == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutine.StopWhere(c => c == routine); }
		public void StopAllCoroutines() { Coroutine.StopWhere(c => c.m_Owner == this); }

		/// <summary>
		/// Runs as a coroutine, so StopAllCoroutines or StopCoroutine-by-owner also drops the
		/// pending call; in Unity, Invoke is kept apart from coroutines and is cancelled only by
		/// CancelInvoke.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			StartCoroutine(InvokeLater(methodName, time));
		}

		IEnumerator InvokeLater(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			SendMsg(methodName);
		}
	}
}
