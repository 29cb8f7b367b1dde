// Stand-in for the Unity engine (UnityEngine.SceneManagement.Scene, SceneManager): scenes are builders the host registers.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        // At the end of the frame: every object not kept by DontDestroyOnLoad is destroyed, then the builder runs.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
