/*
 * Config asset with the hub's games, each with a name, an unlocked flag and a bundle identifier,
 * plus the names of the built-in avatars.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace H.Framework.Config
{
    [CreateAssetMenu(fileName = "GameHubConfig.asset", menuName = "Dorrania/Config/Game Hub Config")]
    public class GameHubConfig : AbstractConfig
    {
        [SerializeField] private List<GameInfo> gamesInfo = new List<GameInfo>();
        /// <summary>
        /// Sprite names under Resources "Avatars/"; AvatarsModule falls back to entry 0, so the
        /// list needs at least one name.
        /// </summary>
        [SerializeField] private List<string> buildInAvatars = new List<string>();

        public List<GameInfo> GamesInfo => gamesInfo;

        public List<string> BuildInAvatars => buildInAvatars;

        [Serializable]
        public class GameInfo
        {
            public string gameName;
            public bool isUnlocked;
            public string bundleIdentifier;
        }
    }
}
