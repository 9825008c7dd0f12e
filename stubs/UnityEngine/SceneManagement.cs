// Stand-in for the engine's scene manager (UnityEngine.SceneManagement): the host sets the scene names
// in build order; loading destroys the scene's objects (not those kept with DontDestroyOnLoad), makes
// the new scene active and raises sceneLoaded. Scenes themselves hold nothing: the host fills them.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return EngineHost.SceneAt(EngineHost.activeScene); }

        public static void LoadScene(string sceneName) { LoadScene(EngineHost.sceneNames.IndexOf(sceneName), sceneName); }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, sceneBuildIndex.ToString()); }

        static void LoadScene(int index, string label)
        {
            if (!Exists(index, label)) return;
            if (EngineHost.inFrame) EngineHost.RequestLoad(index, null);
            else EngineHost.LoadNow(index);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(EngineHost.sceneNames.IndexOf(sceneName), sceneName); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, sceneBuildIndex.ToString()); }

        static AsyncOperation LoadSceneAsync(int index, string label)
        {
            if (!Exists(index, label)) return null;
            var operation = new AsyncOperation();
            EngineHost.RequestLoad(index, operation);
            return operation;
        }

        static bool Exists(int index, string label)
        {
            if (index >= 0 && index < EngineHost.sceneNames.Count) return true;
            Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings");
            return false;
        }

        internal static void ClearHandlers() { sceneLoaded = null; }

        internal static void RaiseLoaded(Scene scene)
        {
            if (sceneLoaded != null) sceneLoaded(scene, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        internal int requestFrame = Time.frameCount;
    }
}
