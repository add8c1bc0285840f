/*
 * Plays the whole game through the app's scenes and input: start, paddle dragging, cannons and
 * difficulty waves, scoring, coins, lives, continue, result, restart, pause, accuracy, high score,
 * god mode and the ad fallback. TestWorld.StartApp brings the app up, and StartGame also leaves
 * the start window. Host.Touch, Frame, Run and Release feed input and advance time, and
 * TestWorld.RunUntil advances until a condition holds or a time limit passes. DropBall places a
 * pooled ball directly, so a test can aim at the paddle, a basket or the floor without waiting for
 * the cannons.
 */
using System.Linq;
using H.Common;
using H.Framework;
using H.Games.DropDunk.Code.Core;
using H.Games.DropDunk.Code.Gameplay;
using H.Games.DropDunk.Gameplay;
using H.Games.DropDunk.Saves;
using H.Internal.Windows;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace DropDunk.Tests
{
    /// <summary>The game from the start of the example's app.</summary>
    public class GameplayJobTests
    {
        /// <summary>
        /// Spawns a ball from the pool using the game state's current ball prefab, then sets its
        /// position and velocity by hand instead of having a cannon fire it.
        /// </summary>
        private static Ball DropBall(float x, float y, Vector2 velocity = default)
        {
            // GamestateController and ObjectPool are singletons, so this only works once a game
            // scene is running.
            var ball = ObjectPool.Instance.Spawn<Ball>(GamestateController.Instance.Gamestate.CurrentBall.gameObject);
            ball.transform.position = new Vector3(x, y, 0);
            ball.GetComponent<Rigidbody2D>().velocity = velocity;
            return ball;
        }

        private static float PlayerX => GameMaster.Player.transform.position.x;

        [Fact]
        public void TheAppSignsInAndOpensTheGameplaySceneWithTheStartWindow()
        {
            TestWorld.StartApp();
            Assert.NotNull(TestWorld.Find<GameMaster>());
            Assert.NotNull(TestWorld.Find<WindowStart>());
        }

        [Fact]
        public void StartButtonStartsTheGameplay()
        {
            TestWorld.StartGame();
            Assert.True(GameMaster.Instance.IsInGameplay);
            Assert.Null(TestWorld.Find<WindowStart>());
            Assert.NotNull(TestWorld.Find("PauseButton"));
            Assert.True(TestWorld.Find("GameplayMusic").GetComponent<AudioSource>().isPlaying);
            Assert.Equal(1, HCommon.Save.GetGameSave<DropDunkSaveData>().GetGamesPlayed());
        }

        [Fact]
        public void DraggingMovesThePaddleInsideTheScreenMargins()
        {
            TestWorld.StartGame();
            // A touch at x 900 puts the paddle at 3.75, and one at x 1080 only reaches 4.625,
            // which shows the margin limit.
            Host.Touch(900, 500);
            Host.Run(0.2f);
            Assert.Equal(3.75f, PlayerX, 2);
            Host.Touch(1080, 500);
            Host.Run(0.2f);
            Assert.Equal(4.625f, PlayerX, 2);
        }

        [Fact]
        public void TheFirstDragStartsTheCannonsAndTheWavesStepUpTheDifficulty()
        {
            TestWorld.StartGame();
            // God mode keeps the lives, so balls falling during the long waits do not end the
            // game.
            ConsoleParameters.GodMode = true;
            // Three seconds with no touch spawn no ball, because the cannons wait for the first
            // drag.
            Host.Run(3f);
            Assert.Empty(Object.FindObjectsOfType<Ball>());

            Host.Touch(540, 500);
            Assert.True(TestWorld.RunUntil(() => Object.FindObjectsOfType<Ball>().Length > 0, 3f));
            // Frequency is 2 in the first wave and 1.6 after 14 more seconds, once the next wave
            // has set in.
            Assert.Equal(2f, GameMaster.BallSpawner.CurrentDifficulty.Frequency);
            Assert.True(TestWorld.RunUntil(() => Object.FindObjectsOfType<Coin>().Length > 0, 4f));

            Host.Run(14f);
            Assert.Equal(1.6f, GameMaster.BallSpawner.CurrentDifficulty.Frequency);
        }
            /// <summary>
            /// True when the ball's PerfectTrail particle child is active; inactive children are
            /// searched too, so a hidden trail is found and reads false.
            /// </summary>
            private static bool HasFireTrail(Ball ball) =>
            ball.GetComponentsInChildren<ParticleSystem>(true).First(p => p.name == "PerfectTrail").gameObject.activeSelf;

        /// <summary>
        /// True when any UI Text on screen shows exactly the given string.
        /// </summary>
        private static bool Shown(string text) => Object.FindObjectsOfType<UnityEngine.UI.Text>().Any(t => t.text == text);

        /// <summary>
        /// Drops a ball at y -8.8, under the paddle, once per frame three times, then runs one
        /// second so the loss handling and its windows can settle.
        /// </summary>
        private static void LoseAllLives()
        {
            for (var i = 0; i < 3; i++)
            {
                DropBall(0, -8.8f);
                Host.Frame();
            }

            Host.Run(1f);
        }

        [Fact]
        public void ABallOnThePaddleBouncesTowardTheBasketAndAPerfectHitShowsTheFireTrail()
        {
            TestWorld.StartGame();
            // A ball dropped at x 0 onto the paddle bounces up and to the right, counts as a
            // perfect hit with the fire trail, and shows PERFECT.
            var ball = DropBall(0, -3);
            Assert.True(TestWorld.RunUntil(() => ball.GetComponent<Rigidbody2D>().velocity.y > 0, 1f));
            Assert.True(ball.GetComponent<Rigidbody2D>().velocity.x > 0);
            Assert.True(HasFireTrail(ball));
            Assert.True(Shown("PERFECT"));
        }

        [Fact]
        public void ABallThroughABasketScoresOnTheHud()
        {
            TestWorld.StartGame();
            // A ball placed at (4.5, 3.5) falls through the right basket: the HUD score reads 2
            // and the basket's floating text reads +2.
            DropBall(4.5f, 3.5f);
            Host.Run(1f);
            Assert.Equal("2", TestWorld.Text("Score"));
            Assert.Equal("+2", GameMaster.BasketRight.GetComponentInChildren<TextMesh>().text);
        }

        [Fact]
        public void ABallTouchingACoinCollectsIt()
        {
            TestWorld.StartGame();
            // The coin gets 0.6 s before the ball is dropped onto it from 1.5 above, and
            // collecting it adds one soft currency, which the HUD shows.
            var coin = ObjectPool.Instance.Spawn<Coin>(Resources.Load<GameObject>("Prefabs/Coin"));
            coin.transform.position = Vector3.zero;
            Host.Run(0.6f);
            DropBall(0, 1.5f);
            Host.Run(0.5f);
            Assert.Equal(1, HCommon.Shop.GetSoftCurrency());
            Assert.Equal("1", TestWorld.Text("Currency"));
        }

        [Fact]
        public void LosingTheLastLifeSavesTheBestScoreAndOffersContinue()
        {
            TestWorld.StartGame();
            DropBall(4.5f, 3.5f);
            Host.Run(1f);
            LoseAllLives();
            Assert.Equal(0, GameMaster.Instance.LivesLeft);
            Assert.NotNull(TestWorld.Find<WindowContinue>());
            Assert.Equal(2, HCommon.Save.GetGameSave<DropDunkSaveData>().GetBestScore());
            Assert.Equal(2, Backend.LeaderboardServer.GetBestScore("DropDunk", HFramework.Auth.CurrentUser.UId));
            // TrySetBestScore(3) succeeds, which confirms that the stored best was 2 at that
            // point.
            Assert.True(GamestateController.Instance.TrySetBestScore(3));
        }

        [Fact]
        public void TheContinueVideoRestoresTheLivesAndTheGameGoesOn()
        {
            TestWorld.StartGame();
            // A short drag moves the paddle off centre first, so the later check at 0 shows that
            // continuing recentres it.
            Host.Touch(900, 500);
            Host.Frame();
            Host.Release();
            LoseAllLives();
            // The rewarded video completes, which closes the window, restores three lives and the
            // HUD alpha, and recentres the paddle; a new touch then starts the cannons again.
            TestWorld.Click("VideoButton");
            Host.Run(0.5f);
            Assert.Null(TestWorld.Find<WindowContinue>());
            Assert.Equal(3, GameMaster.Instance.LivesLeft);
            Assert.Equal(0f, PlayerX);
            Assert.Equal(1f, TestWorld.Find<GameplayInterfaceController>().GetComponent<CanvasGroup>().alpha);
            Host.Touch(540, 500);
            Assert.True(TestWorld.RunUntil(() => Object.FindObjectsOfType<Ball>().Any(b => b.IsActive), 3f));
        }

        [Fact]
        public void NoThanksOpensTheResultWithTheScoresInTheConfigColours()
        {
            TestWorld.StartGame();
            DropBall(4.5f, 3.5f);
            Host.Run(1f);
            LoseAllLives();
            TestWorld.Click("NoThanksButton");
            Host.Run(0.5f);
            Assert.NotNull(TestWorld.Find<WindowResult>());
            Assert.Equal("2", TestWorld.Text("CurrentScore"));
            Assert.Equal("2", TestWorld.Text("BestScore"));
            // Both scores read 2, and the current score uses the result colour taken from the game
            // config.
            Assert.Equal(HCommon.Config.GetGameConfig().ResultScreenColor, TestWorld.Find("CurrentScore").GetComponent<UnityEngine.UI.Text>().color);
        }

        [Fact]
        public void RestartReloadsTheGameplaySceneWithTheStartWindow()
        {
            TestWorld.StartGame();
            LoseAllLives();
            TestWorld.Click("NoThanksButton");
            TestWorld.Click("RestartButton");
            Host.Run(1f);
            Assert.NotNull(TestWorld.Find<WindowStart>());
            Assert.Null(TestWorld.Find<WindowResult>());
            // A restart from the result window logs a video started under monetization/restart,
            // and a restart from the pause window logs game_exited.
            Assert.Contains(TestWorld.Log, line => line.Contains("video_started (monetization/restart"));

            TestWorld.Click("StartButton");
            TestWorld.Click("PauseButton");
            TestWorld.Click("RestartButton");
            Assert.Contains(TestWorld.Log, line => line.Contains("game_exited"));
        }

        [Fact]
        public void PauseStopsTimeAndResumeGoesOn()
        {
            TestWorld.StartGame();
            TestWorld.Click("PauseButton");
            // Pause sets timeScale to 0 and hides the pause button; Resume brings back 1 and the
            // button.
            Assert.Equal(0f, Time.timeScale);
            Assert.NotNull(TestWorld.Find<WindowPause>());
            Assert.Null(TestWorld.Find("PauseButton"));
            TestWorld.Click("ResumeButton");
            Host.Run(0.5f);
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(TestWorld.Find<WindowPause>());
            Assert.NotNull(TestWorld.Find("PauseButton"));
        }

        [Fact]
        public void AccuracyDecidesTheTrailAndPointsAndTheIncomingDirectionPicksTheBasket()
        {
            TestWorld.StartGame();
            // A ball at x 0.1 is close enough to centre to score 2. A ball at x -0.2 moving left
            // misses the perfect trail, bounces left into the left basket and adds 1, for a total
            // of 3 shown as +1.
            DropBall(0.1f, -3);
            Host.Run(1.5f);
            Assert.Equal(2, GameMaster.Instance.Points);

            var great = DropBall(-0.2f, -3, new Vector2(-0.5f, 0));
            Assert.True(TestWorld.RunUntil(() => great.GetComponent<Rigidbody2D>().velocity.y > 0, 1f));
            Assert.False(HasFireTrail(great));
            Assert.True(great.GetComponent<Rigidbody2D>().velocity.x < 0);
            Host.Run(1.5f);
            Assert.Equal(3, GameMaster.Instance.Points);
            Assert.Equal("+1", GameMaster.BasketLeft.GetComponentInChildren<TextMesh>(true).text);
        }

        [Fact]
        public void ABallGoingUpThroughTheBasketDoesNotScore()
        {
            TestWorld.StartGame();
            // A ball shot upward at 14 from below the right basket passes through it, and no
            // points are scored within two seconds.
            DropBall(4.5f, 0.4f, new Vector2(0, 14));
            Host.Run(2f);
            Assert.Equal(0, GameMaster.Instance.Points);
        }

        [Fact]
        public void NewHighScoreShowsOnlyWhenBeatingABestAboveZero()
        {
            // With a best score of 0, a score of 2 shows no banner. In a fresh game with the best
            // set locally to 1, the same score does show it.
            TestWorld.StartGame();
            DropBall(4.5f, 3.5f);
            Host.Run(0.5f);
            Assert.False(Shown("NEW HIGH SCORE!"));

            TestWorld.StartGame();
            HCommon.Save.GetGameSave<DropDunkSaveData>().SetBestScore(1, true);
            DropBall(4.5f, 3.5f);
            Host.Run(0.5f);
            Assert.True(Shown("NEW HIGH SCORE!"));
        }

        [Fact]
        public void GodModeKeepsTheLivesAndContinueIsOfferedOnlyOnceAGame()
        {
            // God mode keeps all three lives through the losses.
            TestWorld.StartGame();
            ConsoleParameters.GodMode = true;
            LoseAllLives();
            Assert.Equal(3, GameMaster.Instance.LivesLeft);
            ConsoleParameters.GodMode = false;

            // After one continue is used, the next loss in the same game goes straight to the
            // result window.
            LoseAllLives();
            TestWorld.Click("VideoButton");
            Host.Run(0.5f);
            LoseAllLives();
            Assert.Null(TestWorld.Find<WindowContinue>());
            Assert.NotNull(TestWorld.Find<WindowResult>());
        }

        [Fact]
        public void AdsFallBackToTheOtherServiceAndWithoutAdsTheGameEndsOnResult()
        {
            TestWorld.StartGame();
            // With Vungle not ready, the continue video is still shown through Unity Ads; with
            // neither ready, losing skips the continue window. The finally block resets both
            // static ready flags so they do not leak into later tests.
            Vungle.Ready = false;
            try
            {
                Assert.True(HFramework.Ads.ShowContinueVideo((result, provider) => { }));
                Assert.Contains(TestWorld.Log, line => line.StartsWith("Unity Ads: Rewarded"));

                UnityEngine.Advertisements.Advertisement.Ready = false;
                LoseAllLives();
                Assert.Null(TestWorld.Find<WindowContinue>());
                Assert.NotNull(TestWorld.Find<WindowResult>());
            }
            finally
            {
                Vungle.Ready = true;
                UnityEngine.Advertisements.Advertisement.Ready = true;
            }
        }
    }
}
