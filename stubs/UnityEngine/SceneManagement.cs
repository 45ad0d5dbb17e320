// Stand-in for Unity's UnityEngine engine API: scenes (LoadScene destroys the old scene's objects, then the host's builder makes the new one).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene(Host.s_ActiveScene);
    }
}
