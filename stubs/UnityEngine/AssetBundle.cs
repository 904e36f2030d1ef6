// Part of the engine stand-in: a downloaded asset bundle; its assets are blank placeholders.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object Load(string name) { return Load(name, typeof(GameObject)); }
		public Object Load(string name, Type type) { return Resources.Load(this.name + "/" + name, type ?? typeof(GameObject)); }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
