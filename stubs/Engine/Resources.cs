// Stand-in for Unity's Resources: the assets the host registered under a path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Load finds what Register put under a path (null when nothing is, or not of that type).
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) => assets[path] = asset;

		public static Object Load(string path) => assets.TryGetValue(path, out Object asset) && asset ? asset : null;

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		internal static void Clear() => assets.Clear();
	}
}
