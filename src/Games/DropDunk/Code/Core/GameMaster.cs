/*
 * Runs one round of the game. Awake hooks the shared HCommon game events for start, pause, restart
 * and continue, and measures the camera's visible bounds. Score adds points and announces a new
 * best score once per run. MissedBall counts lost balls against ballCount and starts the GameOver
 * coroutine when none are left. GameOver saves the best score and stops the player and the cannon.
 * Static accessors expose the scene references through the singleton Instance to the rest of the
 * game.
 */
using System;
using System.Collections;
using DG.Tweening;
using H.Common;
using H.Framework.Config;
using H.Games.DropDunk.Code.Extensions;
using H.Games.DropDunk.Code.Gameplay;
using UnityEngine;

namespace H.Games.DropDunk.Code.Core
{
    /// <summary>
    /// All static accessors below read through Instance, so they throw a NullReferenceException
    /// when no GameMaster exists in the scene, because Instance is then null.
    /// </summary>
    public class GameMaster : DropDunkSingleton<GameMaster>
    {
        public static float DefaultAspect = 0.5625f;
        public static float CamerDepth = 10f;

        [Header("In Game Settings")]
        [SerializeField] private int ballCount;

        [SerializeField] private float ballFrequency;

        [Header("Gameplay References")]
        [SerializeField] private Player player;

        [SerializeField] private BallSpawner ballSpawner;

        [SerializeField] private Basket basketLeft;
        [SerializeField] private Basket basketRight;

        [SerializeField] private CoinSpawner coinSpawner;

        [SerializeField] private float playerErrorFactor;

        [SerializeField] private PopupText popupText;

        [SerializeField] private Font inGameFont;
        private Vector2 currencyPosition;
        /// <summary>
        /// Makes sure the high-score announcement in Score fires only once per run; ContinueGame
        /// recomputes it.
        /// </summary>
        private bool isNewHighScore;
        private bool isQuitting;
        /// <summary>
        /// Counts balls lost this run; LivesLeft, MissedBall and ContinueGame all derive lives from
        /// ballCount minus this value.
        /// </summary>
        private int missedBalls;
        private Bounds screenBounds;

        public static Player Player
        {
            get => Instance.player;
        }

        public static BallSpawner BallSpawner
        {
            get => Instance.ballSpawner;
        }

        public static Basket BasketLeft
        {
            get => Instance.basketLeft;
        }

        public static Basket BasketRight
        {
            get => Instance.basketRight;
        }

        public static PopupText PopupText
        {
            get => Instance.popupText;
        }

        public static CoinSpawner CoinSpawner
        {
            get => Instance.coinSpawner;
        }

        public static int BallCount
        {
            get => Instance.ballCount;
        }

        public static float BallFrequency
        {
            get { return Instance.ballFrequency; }
            set { Instance.ballFrequency = value; }
        }

        public static float ErrorFactor
        {
            get => Instance.playerErrorFactor;
        }

        public DropDunkDifficultyConfig GameDifficultyConfig
        {
            get
            {
                // The `as` cast gives null when the configured CustomConfig is not a
                // DropDunkDifficultyConfig.
                return HCommon.Config.GetGameConfig().CustomConfig as DropDunkDifficultyConfig;
            }
        }

        public static Bounds ScreenBounds
        {
            get => Instance.screenBounds;
        }

        public static Vector2 CurrencyPosition
        {
            get { return Instance.currencyPosition; }
        }

        public long Points { get; private set; }

        /// <summary>
        /// Example: a ballCount of 3 with 1 missed ball gives 2.
        /// </summary>
        public int LivesLeft
        {
            get { return ballCount - missedBalls; }
        }

        public bool IsInGameplay { get; set; }

        public static Ball CurrentBall { get; set; }

        public void Awake()
        {
            HCommon.GameplayInterface.Create(inGameFont);

            // GameStart is called before the handlers are attached, so any events it raises
            // synchronously do not reach this object.
            HCommon.Game.GameStart();
            HCommon.Game.OnGameplayStart += OnGameplayStart;
            HCommon.Game.OnGamePaused += PauseGame;
            HCommon.Game.OnGameRestart += ReloadGameplayScene;
            HCommon.Game.OnGameContinue += ContinueGame;

            Application.targetFrameRate = 60;
            //Calculate screen bound
            screenBounds = CameraExtension.OrthographicBounds(Camera.main);

            currencyPosition = GetSoftCurrencyIconPosition();
        }

        private void OnGameplayStart()
        {
            IsInGameplay = true;
            Time.timeScale = 1;
        }

        private void OnDestroy()
        {
            // Skips unsubscribing while the application is quitting.
            if (GameController.IsQuitting)
                return;
            HCommon.Game.OnGameplayStart -= OnGameplayStart;
            HCommon.Game.OnGameRestart -= ReloadGameplayScene;
            HCommon.Game.OnGamePaused -= PauseGame;
            HCommon.Game.OnGameContinue -= ContinueGame;
        }

        private void ReloadGameplayScene()
        {
            HCommon.Scenes.LoadScene("DropDunkGameplay");
            // Resets time scale after the load request, so the next scene does not inherit a
            // paused time scale of 0.
            Time.timeScale = 1;
        }

        private void ContinueGame()
        {
            // If the current points already equal the stored best, for example because GameOver
            // just saved them, the flag is set and continuing will not announce a new high score a
            // second time.
            isNewHighScore = Points == GamestateController.Instance.Gamestate.GetBestScore();
            // Continuing restores the full ballCount lives.
            missedBalls = 0;
            IsInGameplay = true;
            Time.timeScale = 1;
        }

        public void Score(int amount)
        {
            Points = Points + amount;

            // Announces only when a stored best exists (non-zero), the points exceed it, and it
            // has not been announced yet. Example: best 40, points going from 38 to 41 announce
            // once; reaching 45 later does not announce again.
            if (GamestateController.Instance.Gamestate.GetBestScore() != 0L && Points > GamestateController.Instance.Gamestate.GetBestScore() && !isNewHighScore)
            {
                isNewHighScore = true;
                OnNewBestScore();
                PopupText.ShowText("NEW HIGH SCORE!", 50, new Vector3(0, 250));
                Sound.Instance.PlaySound(SoundType.HighScore);
            }

            HCommon.GameplayInterface.UpdateScore(Points);
        }

        public void MissedBall()
        {
            // In god mode, misses are neither counted nor reported to OnBallMissed.
            if (ConsoleParameters.GodMode)
                return;
                
            missedBalls++;

            var livesLeft = BallCount - missedBalls;
            if (OnBallMissed != null)
                OnBallMissed(livesLeft);

            // Game over starts only at exactly zero lives. Misses after that drive livesLeft
            // negative and do not start a second coroutine.
            if (livesLeft == 0)
                StartCoroutine(GameOver());
        }
        
        /// <summary>
        /// Freezes time and opens the pause window only when pausing during gameplay. Any other
        /// state, including a pause outside gameplay, sets the time scale back to 1.
        /// </summary>
        private void PauseGame(PauseState state)
        {
            if (state.isGamePaused && IsInGameplay)
            {
                Time.timeScale = 0;
                HCommon.Windows.OpenPause();
                return;
            }
            
            Time.timeScale = 1;
        }

        /// <summary>
        /// Notifies listeners first, then stores the score if it beats the best. TrySetBestScore
        /// repeats that comparison, saves, and posts to the leaderboard itself. After that it stops
        /// movement and spawning, then reports the loss.
        /// </summary>
        private IEnumerator GameOver()
        {
            if (OnGameOver != null)
                OnGameOver();

            if (Points > GamestateController.Instance.Gamestate.GetBestScore())
            {
                GamestateController.Instance.TrySetBestScore(Points);
                HCommon.Leaderboards.SetScoreDefault(Points);
            }

            Player.StopMove();
            BallSpawner.StopCannon();
            IsInGameplay = false;

            // WaitForSeconds runs on scaled time, so this half-second delay only elapses while
            // Time.timeScale is above zero.
            yield return new WaitForSeconds(.5f);

            HCommon.Game.GameLost();
        }

        #region GameplayInterface
        
        /// <summary>
        /// Converts the currency icon's transform position with ScreenToWorldPoint, treating it as
        /// screen coordinates. Without a counter in the scene, it uses the top-right corner of
        /// screenBounds.
        /// </summary>
        private Vector2 GetSoftCurrencyIconPosition()
        {
            var currencyCounter = FindObjectOfType<DorraniaSoftCurrencyCounter>();

            if (currencyCounter != null)
            {
                var position = currencyCounter.Icon.transform.position;
                Vector2 worldPos = Camera.main.ScreenToWorldPoint(position);
                return worldPos;
            }

            
            return new Vector2(screenBounds.max.x, screenBounds.max.y);
        }
        
        /// <summary>
        /// Plain delegate fields, invoked only after a null check; OnBallMissed receives the lives
        /// remaining.
        /// </summary>
        public Action<int> OnBallMissed;
        public Action OnGameOver;
        public Action OnNewBestScore;
        #endregion
    }
}
