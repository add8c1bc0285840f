/*
 * Restarts the game from a button. When the inPause flag is set, it first logs a "game_exited"
 * analytics event carrying the current score.
 */
using System.Collections.Generic;
using H.Common;
using H.Common.Analytics;
using UnityEngine;

namespace H.Internal.Windows
{
    public class RestartGameButton : MonoBehaviour
    {
        [SerializeField]
        private bool inPause;
        
        /// <summary>
        /// The score is logged before RestartGame runs. After the restart ad call, the time scale
        /// is reset to 1 in case a pause set it lower.
        /// </summary>
        public void Retry()
        {
            LogRestartGameEvent();
            
            HCommon.Interstital.ShowRestartAdVideo();
            HCommon.Game.RestartGame();
            Time.timeScale = 1f;
        }

        private void LogRestartGameEvent()
        {
            if (inPause)
            {
                var eventName = "game_exited";
                var category = AnalyticsConst.VALUE_GAMEPLAY;
                var eventData = new Dictionary<string, object>
                {
                    {AnalyticsConst.PARAM_VALUE, HCommon.GameplayInterface.GetScore()}
                };
                HCommon.Analytics.LogCustomEvent(new CustomEventData(eventName, category, eventData));
            }
        }
    }
}
