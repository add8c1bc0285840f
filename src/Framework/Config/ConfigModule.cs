/*
 * Loads configs from Resources on first request and caches them by type; the game config is held
 * separately and defaults to the first game listed in the hub config.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace H.Framework.Config
{
    public class ConfigModule : MonoBehaviour
    {
        private const string CONFIGS_PATH = "Configs/";
        private const string GAMES_PATH = "Configs/Games/";

        private readonly Dictionary<Type, AbstractConfig> configs = new Dictionary<Type, AbstractConfig>();
        private GameConfig currentGameConfig;

        public IEnumerable<AbstractConfig> Configs => configs.Values;

        public DateTime LastConfigFeatchTime { get; private set; }

        public GameConfig CurrentGameConfig => GetGameConfig();

        public T GetConfig<T>() where T : AbstractConfig
        {
            AbstractConfig config;
            // A cached null, such as one from a missing asset, is retried on the next call, and
            // each load resets LastConfigFeatchTime.
            if (!configs.TryGetValue(typeof(T), out config) || config == null)
            {
                config = Resources.Load<T>(CONFIGS_PATH + typeof(T).Name);
                configs[typeof(T)] = config;
                LastConfigFeatchTime = DateTime.Now;
            }

            return (T)config;
        }

        public GameHubConfig GetHubConfig()
        {
            return GetConfig<GameHubConfig>();
        }

        public GameConfig GetGameConfig()
        {
            if (currentGameConfig == null)
            {
                // Throws if the hub config lists no games.
                SetupGameConfig(GetHubConfig().GamesInfo[0].gameName);
            }

            return currentGameConfig;
        }

        public void SetupGameConfig(string gameName)
        {
            // Replaces the current game unconditionally; a wrong name leaves it null, so the next
            // GetGameConfig falls back to the first game.
            currentGameConfig = Resources.Load<GameConfig>(GAMES_PATH + gameName);
        }
    }
}
