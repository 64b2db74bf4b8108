// Stand-in for the engine's scene manager: the scenes "in the build" are code registered by the host (EngineHost.AddScene).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public int buildIndex { get; internal set; }

        public bool isLoaded
        {
            get { return Engine.LoadedScenes.Contains(buildIndex); }
        }
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings
        {
            get { return Engine.Scenes.Count; }
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            return new Scene { buildIndex = buildIndex };
        }

        // Only additive loading is used: the scene's code runs now and the operation is done.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            Engine.LoadScene(sceneBuildIndex);
            return new AsyncOperation { isDone = true };
        }
    }
}
