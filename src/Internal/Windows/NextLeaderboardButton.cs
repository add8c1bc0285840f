/*
 * Chooses the first qualifying game after the current one, wrapping around to the first qualifying
 * game in the list, and hides the old window to the right.
 */
using System.Collections.Generic;
using System.Linq;
using H.Framework.Config;
using H.Framework.Windows;
using UnityEngine;

namespace H.Internal.Windows
{
    public class NextLeaderboardButton : ChangeLeaderboardButton
    {
        protected override GameHubConfig.GameInfo GetElement(int index, List<GameHubConfig.GameInfo> gamesList)
        {
            // For index -1 the range is the whole list; for the last index it is empty, so the
            // search wraps around. For example, with 4 games and index 1, elements 2 and 3 are
            // checked.
            var nextElement = gamesList.GetRange(index + 1, gamesList.Count - (index + 1))
                .FirstOrDefault(q => IsInstalledAndUnlocked(q));

            if (nextElement != null) return nextElement;

            return gamesList.FirstOrDefault(q => IsInstalledAndUnlocked(q));
        }

        protected override void SetHideOptions(WindowLeaderboards window)
        {
            window.SetHideToRight();
        }
    }
}
