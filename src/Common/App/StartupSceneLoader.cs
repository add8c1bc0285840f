/*
 * Waits for the app's init event, then loads the startup scene named in the game config,
 * unsubscribes, and removes this component.
 */
using UnityEngine;
using H.Framework;

namespace H.Common
{
    public class StartupSceneLoader : MonoBehaviour
    {
        private void Awake()
        {
            HCommon.App.OnAppInit += OnAppInit;
        }

        private void OnAppInit()
        {
            HCommon.App.OnAppInit -= OnAppInit;

            var gameConfig = HCommon.Config.GetGameConfig();
            HFramework.Scenes.LoadScene(gameConfig.StartupSceneName);
            Destroy(this);
        }

    }
}
