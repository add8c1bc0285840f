/*
 * Chooses the nearest qualifying game before the current one, wrapping around to the last
 * qualifying game in the list, and hides the old window to the left.
 */
using System.Collections.Generic;
using System.Linq;
using H.Framework.Config;
using H.Framework.Windows;
using UnityEngine;

namespace H.Internal.Windows
{
    public class PreviousLeaderboardButton : ChangeLeaderboardButton
    {
        protected override GameHubConfig.GameInfo GetElement(int index, List<GameHubConfig.GameInfo> gamesList)
        {
            // Mathf.Max turns index -1 into an empty range, so an unknown current game goes
            // straight to the wrap. With index 2, elements 0 and 1 are checked, and LastOrDefault
            // returns the nearest match.
            var previousElement = gamesList.GetRange(0, Mathf.Max(0, index))
                .LastOrDefault(q => IsInstalledAndUnlocked(q));

            if (previousElement != null) return previousElement;

            return gamesList.LastOrDefault(q => IsInstalledAndUnlocked(q));
        }

        protected override void SetHideOptions(WindowLeaderboards window)
        {
            window.SetHideToLeft();
        }
    }
}
