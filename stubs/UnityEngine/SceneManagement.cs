// Stand-in for the Unity engine: scene loading (a scene is what the host's builder for its name creates).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        /// <summary>Loads at the start of the next frame: first destroys every object not kept by DontDestroyOnLoad.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var operation = new AsyncOperation();
            World.PendingLoads.Add((sceneName, operation));
            return operation;
        }
    }
}
