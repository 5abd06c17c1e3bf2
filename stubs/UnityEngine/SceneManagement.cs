// Stand-in for the Unity engine's scene loading, not a rebuilt one: no scene files, only the
// active scene's name and a fresh Start for the objects that a load would bring anew.
using System;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		static string activeSceneName = string.Empty;

		public static Scene GetActiveScene()
		{
			return new Scene { name = activeSceneName };
		}

		public static void LoadScene(string sceneName)
		{
			activeSceneName = sceneName;
			Console.WriteLine("scene " + sceneName);
			Engine.SceneLoaded();
		}
	}
}
