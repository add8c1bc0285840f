/*
 * Wraps the persisted save data and the shop's soft currency for the game. It also answers the
 * vanity-item window: choosing a ball, pipe or player updates the save, raises the matching change
 * event, and writes the save. The best score is raised only when exceeded, and then saved and
 * posted to the leaderboard.
 */
using H.Common;
using H.Framework.Config;
using H.Games.DropDunk.Code.Gameplay;
using H.Games.DropDunk.Saves;
using UnityEngine;

namespace H.Games.DropDunk.Code.Core
{
    public class GamestateController : DropDunkSingleton<GamestateController>
    {
        private bool isQuitting;

        /// <summary>
        /// Fetches the save object from HCommon.Save on every read rather than holding a reference.
        /// </summary>
        public DropDunkSaveData Gamestate => HCommon.Save.GetGameSave<DropDunkSaveData>();

        public event System.Action<Ball> OnBallChanged;
        public event System.Action<string> OnPipeChanged;
        public event System.Action<string> OnPlayerChanged;

        void Start()
        {
            HCommon.Windows.OnVanityItemButtonClick += OnChooseItem;
        }

        public long GetSoftCurrency()
        {
            return HCommon.Shop.GetSoftCurrency();
        }

        public bool TryAddSoftCurrency(long amount)
        {
            return HCommon.Shop.TryAddSoftCurrency(amount);
        }

        /// <summary>
        /// A failed removal also opens the in-game shop before returning false.
        /// </summary>
        public bool TryConsumeSoftCurrency(int amount)
        {
            var result = HCommon.Shop.TryRemoveSoftCurrency(amount);
            if (!result)
            {
                HCommon.Windows.OpenInGameShop();
            }

            return result;
        }

        /// <summary>
        /// Example: with a stored best of 50, a score of 50 returns false and writes nothing, while
        /// 51 saves and posts.
        /// </summary>
        public bool TrySetBestScore(long score)
        {
            var currentGamestate = Gamestate;
            if (score > currentGamestate.GetBestScore())
            {
                currentGamestate.SetBestScore(score, true);
                Save(currentGamestate);
                HCommon.Leaderboards.SetScoreDefault(score);
                return true;
            }


            return false;
        }

        /// <summary>
        /// Unknown categories change nothing but still trigger a save.
        /// </summary>
        private void OnChooseItem(string category, string id)
        {
            switch (category)
            {
                case "balls":
                    Gamestate.SetCurrentBall(id);
                    OnBallChanged?.Invoke(Gamestate.CurrentBall);
                    break;
                case "pipes":
                    Gamestate.SetCurrentPipe(id);
                    OnPipeChanged?.Invoke(Gamestate.CurrentPipeId);
                    break;
                case "players":
                    Gamestate.SetCurrentPlayer(id);
                    OnPlayerChanged?.Invoke(Gamestate.CurrentPlayerId);
                    break;
            }
            
            Save(Gamestate);
        }

        public void Save(DropDunkSaveData gamestate)
        {
            HCommon.Save.SaveGame(gamestate, false);
        }

        /// <summary>
        /// Records that the application is quitting, so OnDestroy does not touch the window service
        /// while it is being torn down.
        /// </summary>
        private void OnApplicationQuit()
        {
            isQuitting = true;
        }

        private void OnDestroy()
        {
            if (!isQuitting)
                HCommon.Windows.OnVanityItemButtonClick -= OnChooseItem;
        }
    }
}
