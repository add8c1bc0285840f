/*
 * Ad service backed by the Vungle plugin, using the AdType name as the placement in the same way
 * as the Unity Ads service.
 */
using H.Common.Ads;
using UnityEngine;
using UnityEngine.Events;

namespace H.Framework.Ads
{
    public class VungleAdsService : MonoBehaviour, IAdsService
    {
        private const string APP_ID = "DropDunk";

        public bool IsPlayingAd { get; private set; }
        public string AdsProvider => "vungle";
        public UnityAction<AdsResult, string> OnAdFinish { get; set; }

        private void Awake()
        {
            Vungle.Init(APP_ID);
        }

        public bool IsAdReady(AdType type)
        {
            return Vungle.IsAdReady(type.ToString());
        }

        public void ShowAd(AdType type)
        {
            IsPlayingAd = true;
            Vungle.PlayAd(type.ToString(), completed =>
            {
                IsPlayingAd = false;
                // The callback gives only a completed flag, so this service reports Finished or
                // Skipped and never Failed.
                OnAdFinish?.Invoke(completed ? AdsResult.Finished : AdsResult.Skipped, AdsProvider);
            });
        }
    }
}
