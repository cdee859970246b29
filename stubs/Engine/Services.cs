// Stand-in for Unity's engine services: Random, Screen, Application, Debug, QualitySettings and the inspector attributes.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Random numbers. Range takes its bounds in either order.
	/// </summary>
	public static class Random
	{
		static System.Random rng = new System.Random();

		/// <summary>
		/// Restarts the sequence from a seed, so a run can be repeated.
		/// </summary>
		public static void InitState(int seed)
		{
			rng = new System.Random(seed);
		}

		/// <summary>
		/// A whole number from min up to, but not including, max (min when they are equal).
		/// </summary>
		public static int Range(int min, int max)
		{
			if (min == max)
			{
				return min;
			}
			return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
		}

		/// <summary>
		/// A number between min and max, both included.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)rng.NextDouble();
		}
	}

	/// <summary>
	/// The screen's size in pixels; SetResolution changes it.
	/// </summary>
	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	/// <summary>
	/// The running app: its version, frame rate target and links.
	/// </summary>
	public static class Application
	{
		public static string version => "1.0";
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// There is no browser: the address is printed.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("OpenURL: " + url);
		}
	}

	/// <summary>
	/// The log, printed to standard output.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message);
		public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
	}

	/// <summary>
	/// Anisotropic filtering modes.
	/// </summary>
	public enum AnisotropicFiltering
	{
		Disable,
		Enable,
		ForceEnable
	}

	/// <summary>
	/// Shadow projection modes.
	/// </summary>
	public enum ShadowProjection
	{
		CloseFit,
		StableFit
	}

	/// <summary>
	/// The graphics quality settings; kept so they can be read back.
	/// </summary>
	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
		public static int masterTextureLimit { get; set; }
		public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
		public static int antiAliasing { get; set; }
		public static ShadowProjection shadowProjection { get; set; } = ShadowProjection.StableFit;
	}

	/// <summary>
	/// Inspector spacing; no effect here.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
		public readonly float height;

		public SpaceAttribute(float height)
		{
			this.height = height;
		}
	}

	/// <summary>
	/// Hides a field in the inspector; no effect here.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	/// <summary>
	/// An inspector tooltip; no effect here.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;

		public TooltipAttribute(string tooltip)
		{
			this.tooltip = tooltip;
		}
	}

	/// <summary>
	/// Marks a private field as saved with its object (Instantiate copies it).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	/// <summary>
	/// An inspector slider range; no effect here.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}
}
