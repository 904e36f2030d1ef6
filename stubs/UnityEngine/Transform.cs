// Part of the engine stand-in: position, rotation, scale and the parent/child hierarchy (plain sums, no matrices).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			// A plain sum here: unlike Unity, the parent's rotation and scale do not turn or
			// stretch localPosition, so children of rotated or scaled parents sit elsewhere than
			// in Unity.
			get { return m_Parent != null ? m_Parent.position + m_LocalPosition : m_LocalPosition; }
			set { m_LocalPosition = m_Parent != null ? value - m_Parent.position : value; }
		}

		public Quaternion rotation
		{
			get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { m_LocalRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}

		internal Vector3 lossyScale
		{
			get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate(Vector3 axis, float angle) { m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis); }

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			for (Transform a = p; a != null; a = a.m_Parent) if (a == this) { Debug.LogError("Cannot make a transform its own ancestor"); return; }
			GameObject go = gameObject;
			bool was = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool now = go.activeInHierarchy;
			if (!was && now) go.Activate();
			else if (was && !now) go.Deactivate();
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index)
		{
			// on a placeholder the prefab's missing children are made (blank placeholders), as Find does
			while (gameObject.m_Placeholder && index >= m_Children.Count) Find("Child" + m_Children.Count);
			// Out of range on an object that is not a placeholder, this throws the list's
			// ArgumentOutOfRangeException; Unity throws a UnityException.
			return m_Children[index];
		}
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		// Find a child by name or path "a/b"; on a placeholder the missing children are made (blank placeholders).
		public Transform Find(string name)
		{
			Transform t = FindNoCreate(name, false);
			if (t != null || !gameObject.m_Placeholder || string.IsNullOrEmpty(name)) return t;
			t = this;
			foreach (string part in name.Split('/'))
			{
				Transform c = t.FindNoCreate(part, false);
				if (c == null)
				{
					GameObject g = new GameObject(part);
					g.m_Placeholder = true;
					g.layer = t.gameObject.layer;	// a prefab's parts share its layer
					c = g.transform;
					c.SetParent(t, false);
				}
				t = c;
			}
			return t;
		}

		internal Transform FindNoCreate(string path, bool fromSelf)
		{
			string[] parts = path.Split('/');
			Transform t = this;
			int i = 0;
			if (fromSelf) { if (parts[0] != name) return null; i = 1; }
			for (; i < parts.Length && t != null; i++)
			{
				Transform next = null;
				foreach (Transform c in t.m_Children) if (c.name == parts[i] && !c.m_Destroyed) { next = c; break; }
				t = next;
			}
			return t;
		}
	}
}
