/*
 * Base for buttons that move the leaderboards window to another game's board. It finds the current
 * game's index in the hub config's games list, and the subclass picks the target game and the hide
 * direction. It then switches the game config to that game and swaps the leaderboards window. A
 * click acts only while the window sits at its resting position, which blocks clicks during a
 * drag.
 */
using System.Collections.Generic;
using H.Common;
using H.Framework.Config;
using H.Framework.Windows;
using JetBrains.Annotations;
using UnityEngine;

namespace H.Internal.Windows
{
    public abstract class ChangeLeaderboardButton : MonoBehaviour
    {
        [UsedImplicitly]
        public void OnClick()
        {
            var windowLeaderbaords = GetComponentInParent<WindowLeaderboards>();
            var anchoredPosition = windowLeaderbaords.GetComponent<RectTransform>().anchoredPosition;
            // Equals on Vector2 is exact, so any offset left by a drag or tween, however small,
            // ignores the click.
            if (Equals(anchoredPosition, Vector2.zero))
            {
                Swipe(windowLeaderbaords);
            }
        }

        public void Swipe(WindowLeaderboards leaderboardWindow)
        {
            var targetGame = GetTargetGameConfig();
            // Null when no game qualifies; nothing changes in that case.
            if (targetGame == null)
            {
                return;
            }

            // The game config is switched to the target game before the hide direction is set and
            // the window is swapped.
            HCommon.Config.SetupGameConfig(targetGame.gameName);
            SetHideOptions(leaderboardWindow);
            HInternal.Windows.SwapWindows(leaderboardWindow, WindowType.Leaderboards);
        }

        private GameHubConfig.GameInfo GetTargetGameConfig()
        {
            var hubConfig = HInternal.Config.GetHubConfig();
            var gamesList = hubConfig.GamesInfo;
            var currentGameIndex = GetCurrentGameIndex(gamesList);

            return GetElement(currentGameIndex, gamesList);
        }

        private int GetCurrentGameIndex(List<GameHubConfig.GameInfo> gamesList)
        {
            var gameConfig = HCommon.Config.GetGameConfig();
            var gameName = gameConfig.GameName;

            // Returns -1 when the current game is not in the list; GetElement implementations must
            // accept that index.
            return gamesList.FindIndex(q => q.gameName.Equals(gameName));
        }

        protected abstract GameHubConfig.GameInfo GetElement(int index, List<GameHubConfig.GameInfo> gamesList);
        protected abstract void SetHideOptions(WindowLeaderboards window);

        /// <summary>
        /// True only for a game that is unlocked, has a non-empty name and has an empty bundle
        /// identifier.
        /// </summary>
        protected bool IsInstalledAndUnlocked(GameHubConfig.GameInfo gameInfo)
        {
            return gameInfo.isUnlocked &&
                   !string.IsNullOrEmpty(gameInfo.gameName) &&
                   string.IsNullOrEmpty(gameInfo.bundleIdentifier);
        }
    }
}
