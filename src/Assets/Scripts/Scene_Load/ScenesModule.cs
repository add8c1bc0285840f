using H.Framework.Utils;
using UnityEngine;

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
                if (sceneFade == null) HUtils.GetComponent(ref sceneFade, false);
                return sceneFade;
            }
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
