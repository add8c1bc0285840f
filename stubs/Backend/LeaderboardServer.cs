// Server stand-in for the studio's leaderboard server: the best score of each player on each board, and players' names
// and avatars, kept in a file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Backend
{
    public static class LeaderboardServer
    {
        private class Data
        {
            public Dictionary<string, Dictionary<string, long>> Boards = new Dictionary<string, Dictionary<string, long>>();
            public Dictionary<string, string[]> Players = new Dictionary<string, string[]>();
        }

        private static string FilePath => Path.Combine(Application.persistentDataPath, "LeaderboardServer.json");

        /// <summary>Keeps the score when it beats the player's best on the board.</summary>
        public static void SubmitScore(string board, string playerId, long score)
        {
            var data = Load();
            if (!data.Boards.TryGetValue(board, out var scores))
            {
                data.Boards[board] = scores = new Dictionary<string, long>();
            }

            if (!scores.TryGetValue(playerId, out var best) || score > best)
            {
                scores[playerId] = score;
                Save(data);
            }
        }

        public static long GetBestScore(string board, string playerId) =>
            Load().Boards.TryGetValue(board, out var scores) && scores.TryGetValue(playerId, out var best) ? best : 0;

        public static void SetPlayerInfo(string playerId, string name, string avatar)
        {
            var data = Load();
            data.Players[playerId] = new[] { name, avatar };
            Save(data);
        }

        public static string[] GetPlayerInfo(string playerId) => Load().Players.TryGetValue(playerId, out var info) ? info : null;

        private static Data Load() => File.Exists(FilePath) ? JsonConvert.DeserializeObject<Data>(File.ReadAllText(FilePath)) : new Data();

        private static void Save(Data data) => File.WriteAllText(FilePath, JsonConvert.SerializeObject(data));
    }
}
