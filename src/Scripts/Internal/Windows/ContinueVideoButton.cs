using H.Common;
using H.Common.Ads;
using H.Framework;
using JetBrains.Annotations;
using UnityEngine;

namespace H.Internal.Windows
{
    /// <summary>The continue window's buttons: a finished rewarded video continues the game; "no thanks" loses it.</summary>
    public class ContinueVideoButton : MonoBehaviour
    {
        [UsedImplicitly]
        public void ShowVideo()
        {
            HFramework.Ads.ShowContinueVideo(OnVideoFinished);
        }

        private void OnVideoFinished(AdsResult result, string provider)
        {
            if (result == AdsResult.Finished)
            {
                HCommon.Game.ContinueGame();
            }
        }

        [UsedImplicitly]
        public void NoThanks()
        {
            HCommon.Game.GameLost();
        }
    }
}
