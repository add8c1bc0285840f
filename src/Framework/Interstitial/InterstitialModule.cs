/*
 * Component that plays the restart interstitial video and ignores the result and provider it
 * reports.
 */
using UnityEngine;

namespace H.Framework.Interstitial
{
    public class InterstitialModule : MonoBehaviour
    {
        public void ShowRestartAdVideo()
        {
            HFramework.Ads.ShowRestartInterstitialVideo((result, provider) => { });
        }
    }
}
