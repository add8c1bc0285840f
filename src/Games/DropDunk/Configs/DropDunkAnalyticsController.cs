/*
 * Adapts the shared analytics controller to DropDunk. AddParameters attaches chips, games played,
 * best score and every statistics parameter to an event. A gameplay start increments the saved
 * games-played count. Closing a window logs a fixed back_opened event and does not call the base
 * method.
 */
using System.Collections.Generic;
using UnityEngine;

using H.Common.Analytics;
using H.Common;
using H.Framework.PlayerSave;

using H.Games.DropDunk.Saves;

namespace H.Games.DropDunk.Configs
{
    /// <summary>
    /// DropDunk-specific analytics controller that extends BaseAnalyticsController
    /// </summary>
    public class DropDunkAnalyticsController : BaseAnalyticsController
    {
        private void Awake()
        {
            CheckForOtherInstances<DropDunkAnalyticsController>();
        }
        
        /// <summary>
        /// Adds DropDunk-specific parameters to analytics events
        /// </summary>
        /// <param name="eventData">The event data to add parameters to</param>
        protected override void AddParameters(ref CustomEventData eventData)
        {
            // These three saves are used without null checks, so they must already be loaded
            // before an event is enriched.
            PlayerGameWalletSave gameWallet = HCommon.Save.GetGameWallet();
            DropDunkSaveData dropDunkSave = HCommon.Save.GetGameSave<DropDunkSaveData>();
            StatisticsSaveData statisticsSaveData = HCommon.Save.GetGameStatisticsSaveData();
            
            // Add DropDunk-specific parameters
            eventData.AdditionalParameters.Add(AnalyticsConst.PARAM_CHIPS, (int) gameWallet.GameCurrency);
            // The long counts are narrowed to int before they are stored.
            eventData.AdditionalParameters.Add(AnalyticsConst.PARAM_GAMES, (int) dropDunkSave.GetGamesPlayed());
            eventData.AdditionalParameters.Add(AnalyticsConst.PARAM_BEST_SCORE, (int) dropDunkSave.GetBestScore());
            
            // Dictionary.Add throws if a statistics key repeats a key that is already present,
            // including the three keys added above.
            foreach ( KeyValuePair<string, object> keyValuePair in statisticsSaveData.BuildParametersDictionary() )
            {
                eventData.AdditionalParameters.Add(keyValuePair.Key, keyValuePair.Value);
            }
        }

        protected override void OnGameplayStart()
        {
            base.OnGameplayStart();
            DropDunkSaveData dropDunkSave = HCommon.Save.GetGameSave<DropDunkSaveData>();
            
            // The base handling has already run at this point. Only the counter update is skipped
            // when no DropDunk save exists.
            if (dropDunkSave == null)
            {
                return;
            }
            
            dropDunkSave.AddGamesPlayed(true);
        }

        protected override void OnWindowClose()
        {
            // The event goes to both the HBI and Firebase targets through the bitwise OR of the
            // flags.
            HCommon.Analytics.LogCustomEvent(new CustomEventData("back_opened", AnalyticsConst.VALUE_LAUNCH, AnalyticsTarget.HBI | AnalyticsTarget.Firebase));
        }
    }
}
