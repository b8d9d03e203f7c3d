// Stand-in for Unity's engine (UnityEngine.SceneManagement): scenes are built by the builders the start registered with EngineHost.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public class SceneManager
	{
		// The load happens at the end of the current frame; an unknown name logs an error.
		public static void LoadScene(string sceneName)
		{
			EngineHost.LoadScene(sceneName);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = EngineHost.LoadScene(sceneName);
			if (op != null)
				op.m_Progress = -1f;
			return op;
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = EngineHost.s_ActiveScene };
		}
	}
}
