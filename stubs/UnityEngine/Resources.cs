// Part of the engine stand-in: the game's resource folder; the art is not there, so loads give blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type t = systemTypeInstance ?? GuessType(path);
			string key = t.Name + ":" + path;
			Object o;
			if (!s_Cache.TryGetValue(key, out o) || o == null)
				s_Cache[key] = o = Blank(t, path.Substring(path.LastIndexOf('/') + 1), true);
			return o;
		}

		// Without a type the folder names tell the kind of asset (sounds, textures), else a prefab.
		static Type GuessType(string path)
		{
			if (path.Contains("Sound")) return typeof(AudioClip);
			if (path.Contains("Texture") || path.Contains("Banner")) return typeof(Texture2D);
			return typeof(GameObject);
		}

		// A blank asset of the type; a prefab is an inactive placeholder object outside the scene.
		internal static Object Blank(Type t, string name, bool prefab)
		{
			Object o = null;
			if (t == typeof(GameObject) || t == typeof(Object))
			{
				GameObject go = new GameObject(name);
				go.m_Placeholder = true;
				go.m_IsAsset = prefab;
				o = go;
			}
			else if (typeof(Component).IsAssignableFrom(t))
			{
				GameObject go = (GameObject)Blank(typeof(GameObject), name, prefab);
				return go.GetComponent(t);
			}
			else if (t == typeof(Texture)) o = new Texture2D(2, 2);
			else if (t == typeof(Material)) o = new Material((Shader)null);
			else if (!t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null) o = (Object)Activator.CreateInstance(t);
			if (o != null) o.name = name;
			return o;
		}

		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.m_Done = true;
			return op;
		}
	}
}
