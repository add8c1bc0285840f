/*
 * Persists the ball, pipe and player choices for DropDunk and reports them to the shared save
 * system. Only the ball id is turned into an asset: the Ball is loaded from Resources on first
 * read or whenever the id is set, and is cached in a field kept out of serialization. Merging with
 * another save takes only the higher best score, so the cosmetic choices of this instance stay as
 * they are. Each vanity category maps to a single-element list.
 */
using H.Common;
using UnityEngine;
using System;
using System.Collections.Generic;

using H.Games.DropDunk.Code.Gameplay;

namespace H.Games.DropDunk.Saves
{
    [Serializable]
    [CreateAssetMenu(fileName = "DropDunkGameSave.asset", menuName = "Dorrania/Save/DropDunkGameSave")]
    public class DropDunkSaveData : GameSaveData
    {
        /// <summary>
        /// The cached Ball is not saved. After a load it is rebuilt from currentBallId on first
        /// access.
        /// </summary>
        [NonSerialized] private Ball currentBall;

        private GameObject currentBasket;

        private Sprite currentPipe;

        [SerializeField] private string currentBallId = "Orange";
        [SerializeField] private string currentPipeId = "Green";
        [SerializeField] private string currentPlayerId = "Default";

        public const string BALLS_CATEGORY = "balls";
        public const string PIPES_CATEGORY = "pipes";
        public const string PLAYER_CATEGORY = "players";

        public string CurrentPlayerId => currentPlayerId;
        public string CurrentPipeId => currentPipeId;

        public Ball CurrentBall
        {
            get
            {
                if (currentBall == null)
                {
                    // For example, the default id "Orange" loads "Balls/Ball_Orange". If no asset
                    // is found the field stays null, so the next read tries the load again.
                    currentBall = Resources.Load<Ball>($"Balls/Ball_{currentBallId}");
                }
                
                return currentBall;
            }
        }

        public override bool IsLocal => false;

        public override Dictionary<string, List<string>> GetSelectedVanityItems()
        {
            Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
            dictionary.Add(BALLS_CATEGORY, new List<string>() { currentBallId });
            dictionary.Add(PIPES_CATEGORY, new List<string>() { currentPipeId });
            dictionary.Add(PLAYER_CATEGORY, new List<string>() { currentPlayerId });
            return dictionary;
        }

        public override void MergeSave(AbstractSaveData mergeWith)
        {
            if (mergeWith == null)
            {
                return;
            }
            
            // The direct cast throws if the other save is a different type.
            DropDunkSaveData tmpSaveData = (DropDunkSaveData) mergeWith;
            
            if (tmpSaveData == null)
            {
                return;
            }
            
            // For example, a local best of 120 merged with 150 becomes 150, while a local best of
            // 200 stays 200.
            SetBestScore((long) Mathf.Max(GetBestScore(), tmpSaveData.GetBestScore()), false);
        }

        public void SetCurrentBall(string id)
        {
            currentBallId = id;
            // Reloads at once so that CurrentBall matches the new id. The pipe and player setters
            // store only their id.
            currentBall = Resources.Load<Ball>($"Balls/Ball_{id}");
        }

        public void SetCurrentPlayer(string id)
        {
            currentPlayerId = id;
        }

        public void SetCurrentPipe(string id)
        {
            currentPipeId = id;
        }

        public override void SaveLocally()
        {
            // Hands this instance to the shared save service instead of writing any data itself.
            HCommon.Save.SaveGame(this, true);
        }
    }
}
