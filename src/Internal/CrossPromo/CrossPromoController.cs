/*
 * Shows the cross-promo banner once the promoted game's image is available and opens the promo URL
 * when tapped. Start returns early when cross-promo is disabled; otherwise it paints the red or
 * black background. It then shows the banner right away if CrossPromoModule has already configured
 * a game and fetched its image, or subscribes to OnPromoImageFetched and shows it from that
 * callback. PromoButtonClick logs an analytics event and then opens promoUrl.
 */
using H.Common;
using H.Common.Analytics;
using H.Framework;
using H.Framework.Config;
using H.Internal.Windows.Animations;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace H.Internal.CrossPromo
{
    public class CrossPromoController : MonoBehaviour
    {
        [SerializeField] private FadeInOutCanvasGroup crossPromoCanvasGroup;
        [SerializeField] private Image crossPromoImage;
        [SerializeField] private Image crossPromoBackground;

        [Header("CrossPromo background prefabs")]
        [SerializeField] private Sprite redBackground;
        [SerializeField] private Sprite blackBackground;

        private string promoUrl = null;

        private void Start()
        {
            if(!HFramework.CrossPromo.IsCrossPromoEnabled())
            {
                return;
            }

            SetupBackground(HFramework.CrossPromo.IsRedButtonEnabled());
            
            // Both the already-fetched case and the still-loading case are handled, so the banner
            // appears whether this Start or the image download finishes first.
            if(HFramework.CrossPromo.IsConfigured)
            {
                promoUrl = HFramework.CrossPromo.GetPromoUrl();
                
                if(HFramework.CrossPromo.IsImageFetched)
                {                    
                    crossPromoImage.sprite = HFramework.CrossPromo.GetPromoImage();
                    crossPromoCanvasGroup.ShowGroup(
                        HFramework.CrossPromo.IsSlideInEnabled(), 
                        HFramework.CrossPromo.IsIdleShakeEnabled());
                }
                else
                {
                    HFramework.CrossPromo.OnPromoImageFetched += OnPromotedImageFetched;
                }
            }
            else
            {
                HFramework.CrossPromo.OnPromoImageFetched += OnPromotedImageFetched;
            }
        }

        private void SetupBackground(bool isRedButton)
        {
            crossPromoBackground.sprite = isRedButton ? redBackground : blackBackground;
        }

        private void OnPromotedImageFetched(Sprite promoSprite)
        {
            // The URL is read here as well because on the subscribe path promoUrl is still null
            // until the image arrives.
            promoUrl = HFramework.CrossPromo.GetPromoUrl();
            crossPromoImage.sprite = promoSprite;
            crossPromoCanvasGroup.ShowGroup(
                HFramework.CrossPromo.IsSlideInEnabled(),
                HFramework.CrossPromo.IsIdleShakeEnabled());
        }

        [UsedImplicitly]
        public void PromoButtonClick()
        {
            string eventName = "cross_promo_click";
            string eventGroup = AnalyticsConst.VALUE_MENU;
            string eventType = AnalyticsConst.VALUE_BUTTON;
            string eventDescription = AnalyticsConst.VALUE_CROSS_PROMO;
            
            var customParameters = new System.Collections.Generic.Dictionary<string, object>();
            customParameters.Add(AnalyticsConst.PARAM_PROMO_GAME, HFramework.CrossPromo.GetPromoGame());
            customParameters.Add(AnalyticsConst.PARAM_CROSS_PROMO_COLOR, HFramework.CrossPromo.IsRedButtonEnabled());
            
            // The event goes to three analytics targets at once through the combined
            // AnalyticsTarget flags.
            HCommon.Analytics.LogCustomEvent(new CustomEventData(eventName, eventGroup, eventType, eventDescription,
                customParameters, AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer));
            Application.OpenURL(promoUrl);
        }

        private void OnDestroy()
        {
            if(GameController.IsQuitting)
            {
                return;
            }

            // Removing a handler that was never added does nothing for delegates, so no check is
            // needed when Start returned early or showed the image directly.
            HFramework.CrossPromo.OnPromoImageFetched -= OnPromotedImageFetched;
        }
    }
}
