/*
 * Shows a set of redirect buttons from ResultConfig once enough games have been played. Awake
 * decides visibility from the config flag and the local save's game count, and Start rebuilds the
 * children. Each button is built from one configured entry whose image is already in the sprite
 * memory cache. Every button reports shown and click events tagged with its entry's analytics tag.
 */
using H.Common;
using H.Common.Analytics;
using H.Common.Utils;
using H.Framework;
using H.Framework.Utils;
using H.Framework.Windows.Config;
using UnityEngine;
using UnityEngine.Events;

namespace H.Internal.Windows
{
    public class AdvancedPlayerButtons : MonoBehaviour
    {
        [SerializeField] private URLButton buttonPrefab;
        /// <summary>
        /// Static, so the config is loaded once and shared by every instance.
        /// </summary>
        private static ResultConfig config;
        
        private static ResultConfig Config
        {
            get
            {
                // Lazy load: the first read fetches the config and later reads return the cached
                // one.
                return (config == null) ? config = HFramework.Config.GetConfig<ResultConfig>() : config;
            }
        }

        private void Awake()
        {
            if (!Config.advancedButtonsEnabled)
            {
                gameObject.SetActive(false);
            }

            GameSaveData data = HCommon.Save.GetLocalGameSave<GameSaveData>();
            long gamesPlayed = data.GetGamesPlayed();

            // Example: with gamesCountToAdvancedButtons at 3 and 2 games played, the object is
            // hidden. Deactivating here also keeps Start, and so button creation, from running
            // until the object is activated again.
            if (gamesPlayed < Config.gamesCountToAdvancedButtons)
            {
                gameObject.SetActive(false);
            }
        }

        private void Start()
        {
            CreateButtons();
        }

        private void CreateButtons()
        {
            // Clears earlier buttons so each build starts from an empty parent.
            transform.DestroyChildren();

            foreach (UrlButtonData buttonData in Config.advancedPlayerButtons)
            {
                Sprite sprite;
                CachedSpritesController cachedSprites = Singleton<CachedSpritesController>.GetInstance();
                // Only sprites already held in memory produce a button. For other entries the URL
                // is passed to MemoryCacheSprite with a null second argument, and no button is
                // made in this pass.
                if (cachedSprites.TryGetMemoryCacheSprite(buttonData.imageUrl, out sprite))
                {
                    CreateButton(buttonData, sprite);
                }
                else
                {
                    cachedSprites.MemoryCacheSprite(buttonData.imageUrl, null);
                }
            }
        }

        private void CreateButton(UrlButtonData buttonData, Sprite sprite)
        {
             URLButton urlButton = Instantiate(buttonPrefab, transform);
             // The lambdas capture this entry's analytics tag, so each button logs its own tag.
             urlButton.Setup(buttonData.url, sprite, () => ShownAnalyticsLog(buttonData.analyticsTag), () => ClickAnalyticsLog(buttonData.analyticsTag));
        }

        private void ShownAnalyticsLog(string analyticsTag)
        {
            AnalyticsLog("redirect_button_shown", analyticsTag);
        }

        private void ClickAnalyticsLog(string analyticsTag)
        {
            AnalyticsLog("redirect_button_clicked", analyticsTag);
        }

        private void AnalyticsLog(string eventName, string analyticsTag)
        {
            // Every event carries the gameplay and result category values and goes to three
            // analytics targets at once.
            var customEventData = new CustomEventData(
                eventName,
                AnalyticsConst.VALUE_GAMEPLAY,
                AnalyticsConst.VALUE_RESULT,
                analyticsTag,
                AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer
            );

            HCommon.Analytics.LogCustomEvent(customEventData);
        }
    }
}
