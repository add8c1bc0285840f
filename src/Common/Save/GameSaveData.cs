/*
 * Game progress save holding the best score and games played; the setters optionally persist
 * through SaveModule, and MergeSave combines two copies by keeping the larger value of each field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace H.Common
{
    [Serializable]
    public class GameSaveData : AbstractSaveData
    {
        [SerializeField] private long bestScore;
        [SerializeField] private long gamesPlayed;

        public override bool IsLocal => false;

        public long GetBestScore()
        {
            return bestScore;
        }

        /// <summary>
        /// No comparison happens here: the caller decides whether a score beats bestScore before
        /// calling.
        /// </summary>
        public void SetBestScore(long score, bool save)
        {
            bestScore = score;
            if (save)
            {
                SaveLocally();
            }
        }

        public long GetGamesPlayed()
        {
            return gamesPlayed;
        }

        public void AddGamesPlayed(bool save)
        {
            gamesPlayed++;
            if (save)
            {
                SaveLocally();
            }
        }

        public virtual Dictionary<string, List<string>> GetSelectedVanityItems()
        {
            return new Dictionary<string, List<string>>();
        }

        public override void MergeSave(AbstractSaveData mergeWith)
        {
            // Throws on an argument that is not a GameSaveData; a local best of 120 against 90
            // keeps 120, while 5 and 8 games played give 8.
            var other = (GameSaveData)mergeWith;
            bestScore = Math.Max(bestScore, other.bestScore);
            gamesPlayed = Math.Max(gamesPlayed, other.gamesPlayed);
        }

        public override void SaveLocally()
        {
            HCommon.Save.SaveGame(this, true);
        }
    }
}
