/*
 * Builds slash-separated storage keys under playerSaves/{uid} for a player's profile, wallet,
 * statistics and per-game data. Per-game keys add games/{gameName} before the last segment.
 */
using System;

namespace H.Framework.PlayerSave
{
    public static class SavePathBuilder
    {
        public static string BuildPath(string uid, string gameName = null)
        {
            // A non-empty game name picks the per-game save key. For example, BuildPath("u1", "g")
            // gives playerSaves/u1/games/g/save. BuildPath("u1"), or an empty name, gives
            // playerSaves/u1/playerProfile.
            if (!String.IsNullOrEmpty(gameName))
                return BuildGamePath(uid, gameName);
            return BuildProfilePath(uid);
        }

        public static string BuildWalletSavePath(string uid)
        {
            return $"playerSaves/{uid}/wallet";
        }

        public static string BuildWalletSavePath(string uid, string gameName)
        {
            return $"playerSaves/{uid}/games/{gameName}/wallet";
        }

        public static string BuildStatisticsGamePath(string uid, string gameName)
        {
            return $"playerSaves/{uid}/games/{gameName}/statistics";
        }

        public static string BuildStatisticsProfilePath(string uid)
        {
            return $"playerSaves/{uid}/statistics";
        }

        private static string BuildProfilePath(string uid)
        {
            return $"playerSaves/{uid}/playerProfile";
        }

        private static string BuildGamePath(string uid, string gameName)
        {
            return $"playerSaves/{uid}/games/{gameName}/save";
        }

        private static bool IsLocal(string uid)
        {
            return uid == null || uid == String.Empty;
        }
    }
}
