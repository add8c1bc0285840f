using UnityEngine;

namespace H.Framework.Interstitial
{
    public class InterstitialModule : MonoBehaviour
    {
        /// <summary>The restart interstitial, when an ad is ready.</summary>
        public void ShowRestartAdVideo()
        {
            HFramework.Ads.ShowRestartInterstitialVideo((result, provider) => { });
        }
    }
}
