/*
 * Result-screen button that promotes another game using the sprites and URL in
 * CrossPromoModule.ResultPromo. It hides itself in Awake. CanShow requires cross-promo to be
 * enabled, a game to be configured and ResultPromo to be fully loaded. Show skins the button,
 * wires the click to open the URL and logs a shown event.
 */
using H.Common;
using H.Common.Analytics;
using H.Framework;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace H.Internal.CrossPromo
{
    public class ResultCrossPromoButton : MonoBehaviour
    {
        [SerializeField] private Button promoButton;

        private void Awake()
        {
            gameObject.SetActive(false);
        }

        public bool CanShow()
        {
            if(!HFramework.CrossPromo.IsCrossPromoEnabled())
            {
                return false;
            }

            if(!HFramework.CrossPromo.IsConfigured || !HFramework.CrossPromo.ResultPromo.IsSetup())
            {
                return false;
            }
            return true;
        }

        public void Show()
        {
            // A copy of the struct is taken, so the click listener keeps the URL read at this
            // moment.
            var promoData = HFramework.CrossPromo.ResultPromo;
            promoButton.onClick.AddListener(() => OnButtonClick(promoData.url));
            promoButton.image.sprite = promoData.buttonUpSprite;

            // spriteState is a struct, so it is copied, edited and assigned back; pressed uses the
            // down sprite and the other states reuse the up sprite.
            var state = promoButton.spriteState;
            state.pressedSprite = promoData.buttonDownSprite;
            state.highlightedSprite = promoData.buttonUpSprite;
            state.disabledSprite = promoData.buttonUpSprite;
            promoButton.spriteState = state;
            
            gameObject.SetActive(true);
            
            AnalyticsLog("cross_promo_shown", AnalyticsConst.VALUE_CROSS_PROMO_RESULT);
        }

        private void OnButtonClick(string url)
        {
            Application.OpenURL(url);
            // The click and shown events share AnalyticsLog and differ only in event name.
            AnalyticsLog("cross_promo_click", AnalyticsConst.VALUE_CROSS_PROMO_RESULT);
        }

        private void AnalyticsLog (string eventName, string description)
        {
            string eventGroup = AnalyticsConst.VALUE_MENU;
            string eventType = AnalyticsConst.VALUE_BUTTON;
            var customParameters = new System.Collections.Generic.Dictionary<string, object>();
            customParameters.Add(AnalyticsConst.PARAM_PROMO_GAME, HFramework.CrossPromo.GetPromoGame());
            customParameters.Add(AnalyticsConst.PARAM_CROSS_PROMO_COLOR, HFramework.CrossPromo.IsRedButtonEnabled());
            
            var data = new CustomEventData(eventName, eventGroup, eventType, description, customParameters,
                AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer);
            
            HCommon.Analytics.LogCustomEvent(data);
        }
        
    }
}
