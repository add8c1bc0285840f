/*
 * Picks an ad service for each ad request and wraps analytics around it. Two services are created
 * in order, VungleAdsService then UnityAdsService, and the first one that reports the requested
 * AdType ready is used. Each Show method passes ShowAd the start and end logging for its
 * placement. ShowAd logs the start, shows the ad, and chains the caller's result callback, the end
 * logging and a deferred clearing of all finish callbacks onto the service's OnAdFinish.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;

using H.Common;
using H.Common.Ads;
using H.Framework.Config;
using H.Framework.Interstitial;
using H.Framework.Utils;
using H.Common.Analytics;

namespace H.Framework.Ads
{
    public class AdsModule : MonoBehaviour
    {
        private List<IAdsService> adsServices = null;
        /// <summary>
        /// Recreates the services when the list is null or empty; each rebuild creates another
        /// GameObject.
        /// </summary>
        private List<IAdsService> AdsServices
        {
            get
            {
                if (adsServices == null || adsServices.Count == 0)
                {
                    InitAdsService();
                }

                return adsServices;
            }
        }

        public bool IsAdReady(AdType type)
        {
            // True when any service has this type ready.
            return GetAdsService(type) == null ? false : true;
        }

        /// <summary>
        /// Reads the field directly rather than the lazy property, and is true as soon as one
        /// service is playing.
        /// </summary>
        public bool IsPlayingAds
        {
            get
            {
                foreach (var service in adsServices)
                {
                    if (service.IsPlayingAd)
                    {
                        return service.IsPlayingAd;
                    }
                }
                return false;
            }
        }

        private void Awake()
        {
            InitAdsService();
        }

        private void InitAdsService()
        {
            var adsServiceGo = new GameObject("AdsService");
            adsServiceGo.AddComponent<DontDestroyOnLoad>();

            adsServices = new List<IAdsService>();
            // List order sets the priority used by GetAdsService.
            adsServices.Add(adsServiceGo.AddComponent<VungleAdsService>());
            adsServices.Add(adsServiceGo.AddComponent<UnityAdsService>());
        }

        public bool ShowContinueVideo(UnityAction<AdsResult, string> resultCallback)
        {
            // The continue placement uses the Rewarded ad type.
            return ShowAd(AdType.Rewarded, resultCallback, LogContinueAdStarted, LogContinueAdEnded);
        }

        private static void LogContinueAdStarted(string adsProvider)
        {
            LogAdStartedEvent(adsProvider, AnalyticsConst.VALUE_CONTINUE);
        }

        private static void LogContinueAdEnded(AdsResult adResult, string adsProvider)
        {
            LogAdEnded(adsProvider, AnalyticsConst.VALUE_CONTINUE);
        }

        public bool ShowCurrencyAd(UnityAction<AdsResult, string> resultCallback)
        {
            return ShowAd(AdType.Currency, resultCallback, LogRewardedStarted, LogRewardedAdEnded);
        }

        private static void LogRewardedStarted(string adsProvider)
        {
            LogAdStartedEvent(adsProvider, AnalyticsConst.VALUE_REWARDED);
        }

        /// <summary>
        /// Unlike the other end loggers, this one reports the configured CurrencyAdValue instead of
        /// 1, and logs nothing when no InterstitialConfig is found.
        /// </summary>
        private void LogRewardedAdEnded(AdsResult adResult, string adsProvider)
        {
            var interstitialConfig = HFramework.Config.GetConfig<InterstitialConfig>();
            if (interstitialConfig != null)
            {
                var adValue = interstitialConfig.CurrencyAdValue;
                HCommon.Analytics.LogCustomEvent(
                    new CustomEventData("video_finished",
                    AnalyticsConst.VALUE_MONETIZATION,
                    AnalyticsConst.VALUE_REWARDED,
                    adsProvider,
                    new Dictionary<string, object>() { { AnalyticsConst.PARAM_VALUE, adValue } },
                    AnalyticsTarget.All));
            }
        }

        internal bool ShowRestartInterstitialVideo(UnityAction<AdsResult, string> resultCallback)
        {
            return ShowAd(AdType.Restart, resultCallback, LogRestartAdStarted, LogRestartAdEnded);            
        }

        private void LogRestartAdStarted(string adsProivder)
        {
            LogAdStartedEvent(adsProivder, AnalyticsConst.VALUE_RESTART);
        }

        private void LogRestartAdEnded(AdsResult adsResult, string adsProivder)
        {
            LogAdEnded(adsProivder, AnalyticsConst.VALUE_RESTART);
        }

        internal bool ShowDeathInterstitialVideo()
        {
            // The caller gets no result; a no-op callback fills the slot.
            return ShowAd(AdType.Death, (x, y) => {}, LogDeathAdStarted, LogDeathAdEnded);
        }

        private void LogDeathAdStarted(string adsProvider)
        {
            LogAdStartedEvent(adsProvider, AnalyticsConst.VALUE_DEATH);
        }

        private void LogDeathAdEnded(AdsResult adsResult, string adsProvider)
        {
            LogAdEnded(adsProvider, AnalyticsConst.VALUE_DEATH);
        }

        private bool ShowAd(AdType type, UnityAction<AdsResult, string> resultCallback, UnityAction<string> adStartAnalytics, UnityAction<AdsResult, string> adEndAnalytics)
        {
            var adService = GetAdsService(type);
            // With no ready service, nothing is logged or shown.
            if (adService == null)
            {
                return false;
            }

            // Clearing earlier handlers first stops a previous ad's callbacks from firing for this
            // one. The handlers then run in order: caller result, end analytics, callback
            // clearing.
            adService.OnAdFinish = null;
            adService.OnAdFinish += resultCallback;
            adService.OnAdFinish += adEndAnalytics;
            adService.OnAdFinish += ClearAdCallbacks;

            var provider = adService.AdsProvider;
            // The start event is logged before the ad is shown, using the chosen service's
            // provider name.
            adStartAnalytics(provider);
            adService.ShowAd(type);
            return true;
        }

        /// <summary>
        /// Started and finished events share the monetization category and always report value 1.
        /// </summary>
        private static void LogAdStartedEvent(string adsProvider, string adsPlacement)
        {
            HCommon.Analytics.LogCustomEvent(
                     new CustomEventData("video_started",
                     AnalyticsConst.VALUE_MONETIZATION,
                     adsPlacement,
                     adsProvider,
                     new Dictionary<string, object>() { { AnalyticsConst.PARAM_VALUE, 1 } },
                     AnalyticsTarget.All));
        }

        private static void LogAdEnded(string adsProvider, string adsPlacement)
        {
            HCommon.Analytics.LogCustomEvent(
                    new CustomEventData("video_finished",
                    AnalyticsConst.VALUE_MONETIZATION,
                    adsPlacement,
                    adsProvider,
                    new Dictionary<string, object>() { { AnalyticsConst.PARAM_VALUE, 1 } },
                    AnalyticsTarget.All));
        }

        /// <summary>
        /// Returns the first ready service in list order, or null.
        /// </summary>
        private IAdsService GetAdsService(AdType type)
        {
            foreach (var service in AdsServices)
            {
                if (service.IsAdReady(type))
                {
                    return service;
                }
            }
            return null;
        }

        private void ClearAdCallbacks(AdsResult adResult, string adsProvider)
        {
            // Clearing is deferred to a coroutine on this component.
            StartCoroutine(ClearCallbacks());
        }

        private System.Collections.IEnumerator ClearCallbacks()
        {
            // Waits until the end of the frame, then clears OnAdFinish on every service, not only
            // the one that finished; handlers added by a ShowAd in that same frame are cleared
            // too.
            yield return new WaitForEndOfFrame();
            foreach (var service in AdsServices)
            {
                service.OnAdFinish = null;
            }
        }
    }
}
