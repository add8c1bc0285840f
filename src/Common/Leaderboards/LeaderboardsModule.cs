/*
 * Keeps the leaderboard server's player info in step with the profile: Facebook name and picture
 * updates are saved locally first, then UpdateLeaderboardInfo pushes uid, name and avatar; scores
 * are submitted under the current game's name.
 */
using Backend;
using H.Framework;
using H.Internal;
using UnityEngine;

namespace H.Common
{
    public class LeaderboardsModule : MonoBehaviour
    {
        private void Awake()
        {
            // Reading HCommon.Social here finds or creates the social controller, so both
            // subscriptions always have a target.
            HCommon.Social.OnFBNameFetched += SetPlayerName;
            HCommon.Social.OnFBPictureFetched += SetPlayerPicture;
        }

        private void SetPlayerName(string playerName)
        {
            var profile = HCommon.Save.GetProfile();
            profile.PlayerName = playerName;
            HCommon.Save.SaveProfile(profile, false);
            UpdateLeaderboardInfo();
        }

        private void SetPlayerPicture(string url)
        {
            HInternal.Avatars.SetCurrentAvatar(url, false);
            UpdateLeaderboardInfo();
        }

        public void SetScoreDefault(long score)
        {
            LeaderboardServer.SubmitScore(HFramework.Config.CurrentGameConfig.GameName, HFramework.Auth.CurrentUser.UId, score);
        }

        public void UpdateLeaderboardInfo()
        {
            var profile = HCommon.Save.GetProfile();
            LeaderboardServer.SetPlayerInfo(HFramework.Auth.CurrentUser.UId, profile.PlayerName, profile.CurrentAvatar);
        }
    }
}
