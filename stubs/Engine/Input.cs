// Stand-in for Unity's Input: touches and axes the host sets for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The player's touches and pointer axes ("Mouse X", "Mouse Y"), set by the host and cleared
	/// at the end of the next frame.
	/// </summary>
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static int touchCount { get; private set; }

		public static void SetTouchCount(int count) => touchCount = count;

		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

		internal static void Clear()
		{
			touchCount = 0;
			axes.Clear();
		}
	}
}
