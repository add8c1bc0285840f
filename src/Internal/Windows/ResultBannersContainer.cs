/*
 * Chooses which banner the result area offers. It tries the currency ad button first when all of
 * its checks pass, and otherwise the cross-promo button. The cross promo also gets a chance once
 * the currency ad calls back.
 */
using H.Common;
using H.Framework;
using H.Framework.Windows.Config;
using H.Internal.CrossPromo;
using H.Internal.Windows.InGameWindows.CurrencyAddAnimation;
using UnityEngine;
using UnityEngine.Events;

namespace H.Internal.Windows
{
    public class ResultBannersContainer : MonoBehaviour
    {
        [SerializeField] private CurrencyAdButton currencyAdButton;
        [SerializeField] private ResultCrossPromoButton resultCrossPromoButton;

        private ResultConfig config;

        /// <summary>
        /// Static, so the count spans every container created while the app runs and caps currency
        /// banners across results.
        /// </summary>
        private static int currencyShown;

        private ResultConfig Config
        {
            get { return (config == null) ? config = HFramework.Config.GetConfig<ResultConfig>() : config; }
        }

        private void Start()
        {
            if (!Config.resultBannerEnabled)
            {
                gameObject.SetActive(false);
                return;
            }
            bool currencyAdShown = TryShowCurrency();

            if (!currencyAdShown)
            {
                TryShowCrossPromo();
            }
        }
        
        private bool CanShowCurrencyAd()
        {
            // Example: with currencyBannerShownCount at 2, the third and later containers no
            // longer offer the currency ad.
            if (currencyShown >= Config.currencyBannerShownCount)
            {
                return false;
            }
            
            if (!currencyAdButton.CanShowAd())
            {
                return false;
            }
            
            GameSaveData data = HCommon.Save.GetLocalGameSave<GameSaveData>();
            long gamesPlayed = data.GetGamesPlayed();

            // Only even game counts qualify: 4 games played passes, 5 does not.
            if (gamesPlayed % 2 != 0)
            {
                return false;
            }

            return true;
        }

        private bool TryShowCurrency()
        {
            if (CanShowCurrencyAd())
            {
                // When the ad button's callback fires, the cross promo is tried next.
                currencyAdButton.Show(() =>
                {
                    TryShowCrossPromo();
                });

                // Counted when the button is shown, whether or not the ad is watched.
                currencyShown++;
                return true;
            }

            return false;
        }

        private bool TryShowCrossPromo()
        {
            if (resultCrossPromoButton.CanShow())
            {
                resultCrossPromoButton.Show();
                return true;
            }

            return false;
        }
    }
}
