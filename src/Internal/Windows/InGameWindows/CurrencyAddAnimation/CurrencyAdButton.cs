/*
 * Offer button for a currency ad on the result window. Show activates it and stores a callback; a
 * click plays the currency ad, and on a Finished result the configured amount is added and a coin
 * animation starts from the balance held before the add. Whatever the result, the button then
 * hides itself and the callback runs.
 */
using H.Common;
using H.Common.Ads;
using H.Framework;
using H.Framework.Interstitial;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;

namespace H.Internal.Windows.InGameWindows.CurrencyAddAnimation
{
    public class CurrencyAdButton : MonoBehaviour
    {
        private UnityAction onHidden;

        public bool CanShowAd()
        {
            return HFramework.Ads.IsAdReady(AdType.Currency);
        }

        public void Show(UnityAction onHidden)
        {
            this.onHidden = onHidden;
            gameObject.SetActive(true);
        }

        [UsedImplicitly]
        public void OnClick()
        {
            HFramework.Ads.ShowCurrencyAd(OnAdFinished);
        }

        private void OnAdFinished(AdsResult result, string provider)
        {
            if (result == AdsResult.Finished)
            {
                var value = HFramework.Config.GetConfig<InterstitialConfig>().CurrencyAdValue;
                // Read before the add, so the animation starts from the old balance and counts up
                // by value.
                var before = HCommon.Shop.GetSoftCurrency();
                HCommon.Shop.TryAddSoftCurrency(value);

                var config = HCommon.Config.GetGameConfig();
                // Needs a WindowResult above this button in the hierarchy.
                var window = GetComponentInParent<WindowResult>();
                window.SpawnCurrencyAdAnimation().OnAddCurrency(
                    new AnimParams(config.EconomyConfig.SoftCurrencyIcon, before, value, config.Font, null));
            }

            gameObject.SetActive(false);
            if (onHidden != null)
            {
                onHidden();
            }
        }
    }
}
