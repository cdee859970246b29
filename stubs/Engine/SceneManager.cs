// Stand-in for Unity's SceneManager: a scene change takes effect at the end of the frame.
namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// LoadScene asks the Host to load that scene when the current frame ends.
	/// </summary>
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;

		public static Scene GetActiveScene() => new Scene { buildIndex = Host.loadedScene };
	}

	/// <summary>
	/// The loaded scene, known by its build index.
	/// </summary>
	public struct Scene
	{
		public int buildIndex;
	}
}
