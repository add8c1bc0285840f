/*
 * Button handlers for the continue offer: ShowVideo plays the continue ad and continues the game
 * only on a Finished result, with any other result doing nothing, while NoThanks ends the game as
 * lost.
 */
using H.Common;
using H.Common.Ads;
using H.Framework;
using JetBrains.Annotations;
using UnityEngine;

namespace H.Internal.Windows
{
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
