using System.Collections;
using H.Framework;
using UnityEngine;
using UnityEngine.Events;

namespace H.Common
{
    /// <summary>Starts the app on its own: loads the configs, signs the user in, then raises OnSignInCompleted and OnAppInit.</summary>
    public class AppModule : MonoBehaviour
    {
        public UnityAction OnSignInCompleted;
        public UnityAction OnAppInit;

        private IEnumerator Start()
        {
            // sign-in is asynchronous: listeners whose Start comes later in this frame still hear it
            yield return null;

            HFramework.Config.GetGameConfig();
            HFramework.Auth.SignIn();
            HCommon.Leaderboards.UpdateLeaderboardInfo();
            if (OnSignInCompleted != null)
            {
                OnSignInCompleted();
            }

            if (OnAppInit != null)
            {
                OnAppInit();
            }
        }
    }
}
