/*
 * Entry point for scene loading. It passes loads to a SceneController, adding one to this object
 * on first use if none is assigned. It finds the shared SceneFade on demand and forwards both load
 * events to SceneController's static events.
 */
using H.Framework.Utils;
using UnityEngine;
using UnityEngine.Events;

namespace H.Framework.Scenes
{
    public class ScenesModule : MonoBehaviour
    {
        public SceneController sceneController;

        private static SceneFade sceneFade;        
        
        public SceneController SceneController
        {
            get
            {
                InitializeModule();
                return sceneController;
            }
        }

        public static SceneFade SceneFade
        {
            get
            {
                // Cached in a static field, so every module shares the first fade found. It looks
                // again only while the reference is null, which includes after the found object is
                // destroyed.
                if (sceneFade == null) HUtils.GetComponent(ref sceneFade, false);
                return sceneFade;
            }
        }

        public UnityAction<string> OnLoadScene
        {
            get { return SceneController.OnLoadScene; }
            set { SceneController.OnLoadScene = value; }
        }

        public UnityAction<string> OnSceneLoaded
        {
            get { return SceneController.OnSceneLoaded; }
            set { SceneController.OnSceneLoaded = value; }
        }

        public void LoadScene(string sceneName)
        {
            SceneController.Load(sceneName);
        }

        private void InitializeModule()
        {
            if (sceneController == null)
            {                
                sceneController = gameObject.AddComponent<SceneController>();
            }
        }
    }
}
