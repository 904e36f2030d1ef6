// Part of the engine stand-in: base of every engine object (null once destroyed, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextID = 1;
		int m_InstanceID = s_NextID++;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

		public int GetInstanceID() { return m_InstanceID; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return this == (o as Object) && (o == null || o is Object); }
		public override int GetHashCode() { return m_InstanceID; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ---- Instantiate ----
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go)
			{
				// A field's placeholder that gets instantiated stood for a prefab: it leaves the scene and becomes the asset.
				if (go.m_Template && !go.m_IsAsset) { go.m_IsAsset = true; go.transform.SetParent(null, false); }
				return CloneTree(go, null);
			}
			if (original is Component c)
			{
				var map = new Dictionary<object, object>();
				CloneTree(c.gameObject, map);
				return (Object)map[c];
			}
			// MemberwiseClone is shallow, so reference fields such as a Material's texture tables
			// stay shared with the original, unlike Unity, whose clone is independent.
			Object copy = (Object)original.MemberwiseClone();
			copy.m_InstanceID = s_NextID++;
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			Transform t = o is GameObject g ? g.transform : (o as Component)?.transform;
			// The pose is set only after CloneTree has activated the clone, so its Awake and
			// OnEnable see the original's pose; in Unity they already see the new one.
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			map = map ?? new Dictionary<object, object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneObject(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map, 0);
			root.Activate();
			return root;
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.m_Placeholder = src.m_Placeholder;
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			dt.m_Parent = parent;
			if (parent != null) parent.m_Children.Add(dt);
			dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
			foreach (Component sc in src.m_Components)
			{
				if (sc is Transform || sc.m_Destroyed) continue;
				Component dc = (Component)Activator.CreateInstance(sc.GetType(), true);
				dc.m_GameObject = dst;
				if (sc is Behaviour sb) ((Behaviour)dc).m_Enabled = sb.m_Enabled;
				dst.m_Components.Add(dc);
				map[sc] = dc;
				pairs.Add(new KeyValuePair<Component, Component>(sc, dc));
			}
			foreach (Transform child in st.m_Children.ToArray())
				CloneObject(child.gameObject, dt, map, pairs);
			return dst;
		}

		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		// The fields the engine saves with an object: public or [SerializeField], of a type it can save
		// (the engine's own components: all their fields).
		static FieldInfo[] SavedFields(Type t)
		{
			FieldInfo[] r;
			if (s_Fields.TryGetValue(t, out r)) return r;
			var list = new List<FieldInfo>();
			for (Type b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(Behaviour) && b != typeof(Component) && b != typeof(Object) && b != typeof(Transform) && b != typeof(object); b = b.BaseType)
			{
				bool engine = b.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Saved(f.FieldType))) list.Add(f);
				}
			}
			s_Fields[t] = r = list.ToArray();
			return r;
		}

		static bool Saved(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Saved(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Saved(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Assembly == typeof(Object).Assembly) || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in SavedFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		// References into the cloned tree point at the clones; arrays, lists and saved plain classes are copied.
		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (depth > 7) return null;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (v is IList l)
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in l) nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, c, map, depth + 1);
			return c;
		}

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Host.ScheduleDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored and assets are destroyed anyway; Unity refuses to
		/// destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			obj.DestroyNow();
		}

		internal virtual void DestroyNow() { m_Destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the root of target's hierarchy, so a child protects its whole tree; Unity acts
			// only on root objects and warns for others.
			if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}
	}
}
