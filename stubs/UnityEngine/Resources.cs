// Stand-in for the Unity engine's Resources (UnityEngine): answers from the assets the host registered with
// EngineHost.RegisterResource ("Cars/001.Honda"), in registration order.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (KeyValuePair<string, Object> r in EngineHost.resources)
				if (string.Equals(r.Key, path, StringComparison.OrdinalIgnoreCase) && r.Value && systemTypeInstance.IsInstanceOfType(r.Value)) return r.Value;
			return null;
		}

		/// Every asset of that type registered in the folder (or below it).
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string prefix = path.Trim('/') + "/";
			List<Object> found = new List<Object>();
			foreach (KeyValuePair<string, Object> r in EngineHost.resources)
				if ((prefix == "/" || r.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) && r.Value && systemTypeInstance.IsInstanceOfType(r.Value))
					found.Add(r.Value);
			Array arr = Array.CreateInstance(typeof(Object).IsAssignableFrom(systemTypeInstance) ? systemTypeInstance : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}
	}
}
