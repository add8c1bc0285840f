/*
 * Contract for an ad provider: callers check IsAdReady per AdType, call ShowAd, then receive the
 * result and the provider name through OnAdFinish.
 */
using UnityEngine.Events;

namespace H.Common.Ads
{
    public enum AdType
    {
        Rewarded,
        Currency,
        Restart,
        Death
    }

    public enum AdsResult
    {
        Finished,
        Skipped,
        Failed
    }

    public interface IAdsService
    {
        bool IsPlayingAd { get; }
        string AdsProvider { get; }
        UnityAction<AdsResult, string> OnAdFinish { get; set; }

        bool IsAdReady(AdType type);
        void ShowAd(AdType type);
    }
}
