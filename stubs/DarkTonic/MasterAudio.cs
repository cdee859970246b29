// Stand-in for the audio add-on: only its namespace, which two scripts name in a using line.
namespace DarkTonic.MasterAudio
{
	/// <summary>
	/// Marks the namespace; nothing of the add-on is called.
	/// </summary>
	internal static class MasterAudioMarker
	{
	}
}
