/*
 * Opens the window of the serialized type, first logging an analytics event for the settings and
 * leaderboard types. The logged page depends on which window is open at the time: the pause window
 * is checked first, then the result window, with the menu as the default.
 */
using H.Common;
using H.Common.Analytics;
using H.Framework;
using H.Framework.Windows;
using JetBrains.Annotations;
using UnityEngine;

namespace H.Internal.Windows
{
    public class WindowOpeningButton : MonoBehaviour
    {
        [SerializeField] 
        private WindowType type;
        
        [UsedImplicitly]
        public void OpenWindow()
        {
            LogAnalyticsEvent();  
            HFramework.Windows.OpenWindow(type);
        }

        private void LogAnalyticsEvent()
        {
            // Other window types log nothing, and both leaderboard types share the rank event.
            switch (type)
            {
                case WindowType.Settings:
                    LogOptionsClicked();
                    break;
                case WindowType.Leaderboards:
                    LogRankClicked();
                    break;
                case WindowType.InGameLeaderboards:
                    LogRankClicked();
                    break;
            }
        }

        /// <summary>
        /// When both the pause and result windows are open, the pause page wins because it is
        /// checked first.
        /// </summary>
        private void LogOptionsClicked()
        {
            var page = AnalyticsConst.VALUE_MENU;
            if (HInternal.Windows.GetWindow<WindowPause>() != null)
            {
                page = AnalyticsConst.VALUE_PAUSE;
            }
            else if (HInternal.Windows.GetWindow<WindowResult>() != null)
            {
                page = AnalyticsConst.VALUE_GAME_END;
            }
            // The category stays the menu value for every page; only the last argument carries the
            // page.
            HCommon.Analytics.LogCustomEvent(new CustomEventData("options_clicked", AnalyticsConst.VALUE_MENU, AnalyticsConst.VALUE_BUTTON, page));
        }
        
        private static void LogRankClicked()
        {
            var page = AnalyticsConst.VALUE_MENU;
            // Uses Unity's object-to-bool conversion, the same presence check as the null
            // comparison in LogOptionsClicked.
            if (HInternal.Windows.GetWindow<WindowPause>())
            {
                page = AnalyticsConst.VALUE_PAUSE;
            }
            else if (HInternal.Windows.GetWindow<WindowResult>())
            {
                page = AnalyticsConst.VALUE_GAME_END;
            }
            HCommon.Analytics.LogCustomEvent(new CustomEventData("rank_clicked", AnalyticsConst.VALUE_MENU, AnalyticsConst.VALUE_BUTTON, page));
        }
    }
}
