// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (engine not available here): scenes are the builders given to Engine.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.s_sceneName };
    }
}
