// Stand-in for Unity's Time: the simulated clock the Host advances.
namespace UnityEngine
{
	/// <summary>
	/// Simulated time, set by the Host. Inside FixedUpdate (and WaitForFixedUpdate resumptions)
	/// deltaTime is the fixed step.
	/// </summary>
	public static class Time
	{
		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; } = Host.FrameTime;

		public static float fixedDeltaTime => 0.02f;
	}
}
