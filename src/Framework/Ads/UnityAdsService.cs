/*
 * Ad service backed by Unity Ads: the AdType name serves as the placement id (AdType.Rewarded asks
 * for placement "Rewarded"), and the show callback clears IsPlayingAd and reports the mapped
 * result.
 */
using H.Common.Ads;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;

namespace H.Framework.Ads
{
    public class UnityAdsService : MonoBehaviour, IAdsService
    {
        private const string GAME_ID = "DropDunk";

        public bool IsPlayingAd { get; private set; }
        public string AdsProvider => "unity";
        public UnityAction<AdsResult, string> OnAdFinish { get; set; }

        private void Awake()
        {
            Advertisement.Initialize(GAME_ID);
        }

        public bool IsAdReady(AdType type)
        {
            return Advertisement.IsReady(type.ToString());
        }

        public void ShowAd(AdType type)
        {
            IsPlayingAd = true;
            Advertisement.Show(type.ToString(), result =>
            {
                IsPlayingAd = false;
                // Finished and Skipped map directly, and every other ShowResult reports Failed;
                // the listener may be unset, hence the null-conditional invoke.
                OnAdFinish?.Invoke(result == ShowResult.Finished ? AdsResult.Finished
                    : result == ShowResult.Skipped ? AdsResult.Skipped : AdsResult.Failed, AdsProvider);
            });
        }
    }
}
