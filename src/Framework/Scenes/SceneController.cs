/*
 * Loads scenes through a coroutine wrapped in a fade. It raises OnLoadScene, fades in, waits delay
 * in real time, loads asynchronously, waits one more frame, fades out and raises OnSceneLoaded.
 * IsLoading is true only during single-mode loads; additive loads leave it alone. The events are
 * static, so every subscriber hears every controller's loads.
 */
using System.Collections;
using H.Framework.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace H.Framework.Scenes
{
    public class SceneController : CacheBehaviour
    {
        public bool IsLoading { get; private set; }

        public static UnityAction<string> OnLoadScene;
        public static UnityAction<string> OnSceneLoaded;

        [SerializeField]
        private float delay = 0.2f;

        public void Load(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            StartCoroutine(LoadAsyncCor(sceneName, mode));
        }

        IEnumerator LoadAsyncCor(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                IsLoading = true;
            
            DispatchLoad(sceneName);

            ScenesModule.SceneFade.FadeIn();
            // A real-time wait lets the fade cover the screen even when timeScale is zero.
            yield return new WaitForSecondsRealtime(delay);

            yield return SceneManager.LoadSceneAsync(sceneName, mode);
            
            // One extra frame lets the loaded scene run its first frame before the overlay lifts.
            yield return null;            
           
            ScenesModule.SceneFade.FadeOut();
            
            DispatchLoaded(sceneName);
            
            if (mode == LoadSceneMode.Single)
                IsLoading = false;
        }

        private void DispatchLoad(string sceneName)
        {
            if (OnLoadScene != null)
                OnLoadScene(sceneName);
        }

        private void DispatchLoaded(string sceneName)
        {
            if (OnSceneLoaded != null)
                OnSceneLoaded(sceneName);
        }
    }
}
