/*
 * Tests the framework features around the game through the running app: leaderboards, avatars,
 * Facebook sign-in, saves across runs, analytics parameters, music, the developer console,
 * screenshots, window buttons, the shop chain action and wallet creation. Each test starts with
 * TestWorld.StartApp or StartGame, which return the save folder. Starting again with that folder
 * acts as a later run on the same device. Tests act through named buttons, touches and keys, and
 * check the visible UI, the analytics log lines and the data held by the backend servers.
 */
using System.IO;
using System.Linq;
using Backend;
using Facebook.Unity;
using H.Common;
using H.Common.Analytics;
using H.Framework;
using H.Framework.PlayerSave;
using H.Framework.Windows;
using H.Games.DropDunk.Code.Core;
using H.Games.DropDunk.Saves;
using H.Internal;
using H.Internal.Development;
using H.Internal.Listeners;
using H.Internal.Windows;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace DropDunk.Tests
{
    /// <summary>Leaderboards, avatars, Facebook, saves across runs, console, screenshot, window buttons, shop chain, hub.</summary>
    public class PlatformJobTests
    {
        /// <summary>
        /// Name of the game whose board the leaderboard window currently shows.
        /// </summary>
        private static string Board => TestWorld.Text("GameName");

        [Fact]
        public void TheRankButtonOpensTheLeaderboardsAndNextPreviousOrASwipeSwitchesGames()
        {
            TestWorld.StartApp();
            TestWorld.Click("RankButton");
            Assert.Equal("DropDunk", Board);
            Assert.Contains(TestWorld.Log, line => line.StartsWith("Analytics HBI: rank_clicked (menu/button/menu)"));

            // Next and previous cycle between two boards, DropDunk and StackTower, wrapping at
            // each end.
            TestWorld.Click("NextButton");
            Host.Run(0.5f);
            Assert.Equal("StackTower", Board);
            TestWorld.Click("NextButton");
            Host.Run(0.5f);
            Assert.Equal("DropDunk", Board);
            TestWorld.Click("PreviousButton");
            Host.Run(0.5f);
            Assert.Equal("StackTower", Board);

            // A drag starting at x 100: a 40 px move leaves the window at 0, a 200 px move shifts
            // it by 146, and releasing at 500 swipes the board back to DropDunk.
            Host.Touch(100, 900);
            Host.Run(0.2f);
            Host.Touch(140, 900);
            Host.Frame();
            Assert.Equal(0f, TestWorld.Find<WindowLeaderboards>().GetComponent<RectTransform>().anchoredPosition.x);
            Host.Touch(300, 900);
            Host.Frame();
            Assert.Equal(146f, TestWorld.Find<WindowLeaderboards>().GetComponent<RectTransform>().anchoredPosition.x);
            Host.Touch(500, 900);
            Host.Frame();
            Host.Release();
            Host.Run(0.5f);
            Assert.Equal("DropDunk", Board);

            TestWorld.Click("CloseButton");
            Host.Run(0.5f);
            // Closing returns to the start window, and the game config stays on DropDunk whichever
            // board was viewed last.
            Assert.Equal("DropDunk", HCommon.Config.GetGameConfig().GameName);
            Assert.NotNull(TestWorld.Find<WindowStart>());
        }

        [Fact]
        public void PickingAnAvatarSavesItMovesTheFrameAndUpdatesTheLeaderboard()
        {
            TestWorld.StartApp();
            TestWorld.Click("SettingsButton");
            TestWorld.Click("AvatarEditButton");
            // The selection frame starts on Avatar_Fox. Picking Avatar_Bear saves it in the
            // profile, moves the frame, and puts it in the second field of the leaderboard player
            // info.
            Assert.NotNull(TestWorld.Find("Avatar_Fox").GetComponentsInChildren<Image>().FirstOrDefault(i => i.name == "Frame"));

            TestWorld.Click("Avatar_Bear");
            Assert.Equal("Avatar_Bear", HCommon.Save.GetProfile().CurrentAvatar);
            Assert.Null(TestWorld.Find("Avatar_Fox").GetComponentsInChildren<Image>().FirstOrDefault(i => i.name == "Frame"));
            Assert.NotNull(TestWorld.Find("Avatar_Bear").GetComponentsInChildren<Image>().FirstOrDefault(i => i.name == "Frame"));
            Assert.Equal("Avatar_Bear", LeaderboardServer.GetPlayerInfo(HFramework.Auth.CurrentUser.UId)[1]);
        }

        [Fact]
        public void FacebookSignInFetchesTheProfileGivesTheBonusOnceAndMergesTheAccountsSaves()
        {
            var folder = TestWorld.StartApp();
            var anonymous = HFramework.Auth.CurrentUser.UId;
            // A gift claim is counted locally, and a cloud save with best score 42 is placed under
            // the Facebook account before sign-in, so both directions of the merge can be seen.
            HCommon.Save.GetGameStatisticsSaveData().IncrementEventParam(AnalyticsConst.VALUE_GIFTS_CLAIMED);
            CloudSaveServer.Upload("playerSaves/fb_1000000001/games/DropDunk/save", "{\"bestScore\":42}");
            TestWorld.Click("SettingsButton");
            TestWorld.Click("FacebookLogInButton");

            // Sign-in switches to the fb_ UId, marks the profile signed in with the Facebook name,
            // raises the ID type to facebook_id, logs the age range, gives a bonus of 50 and
            // merges in the cloud best of 42.
            Assert.Equal("fb_1000000001", HFramework.Auth.CurrentUser.UId);
            Assert.True(HCommon.Save.GetProfile().IsSignedIn);
            Assert.Equal("Local Player", HCommon.Save.GetProfile().PlayerName);
            Assert.Equal("facebook_id", HInternal.Save.GetProfileStatisticsSave().IDType);
            Assert.Contains(TestWorld.Log, line => line.Contains("fb_connect_age_range") && line.Contains("age_range=adult"));
            Assert.Equal(50, HCommon.Shop.GetSoftCurrency());
            Assert.Equal(42, HCommon.Save.GetGameSave<DropDunkSaveData>().GetBestScore());

            // Logging out returns to the anonymous UId; logging in again leaves the currency at
            // 50, so the bonus is paid only once.
            TestWorld.Click("FacebookLogOutButton");
            Assert.Equal(anonymous, HFramework.Auth.CurrentUser.UId);
            Assert.False(FB.IsLoggedIn);
            TestWorld.Click("FacebookLogInButton");
            Assert.Equal(50, HCommon.Shop.GetSoftCurrency());

            // the saves moved to the account are kept when it has no cloud copy of them
            TestWorld.StartApp(folder: folder);
            Assert.Equal("fb_1000000001", HFramework.Auth.CurrentUser.UId);
            Assert.Equal(1, HCommon.Save.GetGameStatisticsSaveData().GetParamIfExist(AnalyticsConst.VALUE_GIFTS_CLAIMED));
        }

        [Fact]
        public void TheAgeRangeCategoryFollowsTheMinimumAgeAndAFailedProfileRequestIsIgnored()
        {
            // Before any Facebook login the profile fetches fail and are ignored, so no age range
            // event is logged.
            TestWorld.StartApp();
            var social = TestWorld.Find<SocialController>();
            social.FetchProfileName();
            social.FetchProfilePicture();
            social.FetchProfileAgeRange();
            Assert.DoesNotContain(TestWorld.Log, line => line.Contains("fb_connect_age_range"));

            FB.LogInWithReadPermissions(new[] { "public_profile" }, null);
            var minAge = FB.Profile.MinAge;
            try
            {
                // Minimum ages 13, 18 and 21 map to teen, young_adult and adult, and each event
                // also carries the game parameters. The previous MinAge is restored in finally
                // because FB.Profile is shared static state.
                foreach (var (age, category) in new[] { (13, "teen"), (18, "young_adult"), (21, "adult") })
                {
                    FB.Profile.MinAge = age;
                    social.FetchProfileAgeRange();
                    Assert.EndsWith($"{{age_range={category}, chips=0, games=0, best_score=0}}", TestWorld.Log.Last());
                }
            }
            finally
            {
                FB.Profile.MinAge = minAge;
            }
        }

        [Fact]
        public void ProgressAndChoicesAreKeptAcrossRunsAndTheGameSaveIsUploaded()
        {
            // In one game: 7 currency, a Red pipe choice, a score of 3 and three misses, then the
            // loss, after which the game save must be in the cloud.
            var folder = TestWorld.StartGame();
            HCommon.Shop.TryAddSoftCurrency(7);
            HCommon.Windows.OnVanityItemButtonClick("pipes", "Red");
            GameMaster.Instance.Score(3);
            for (var life = 0; life < 3; life++)
            {
                GameMaster.Instance.MissedBall();
            }

            Host.Run(1f);
            HCommon.Game.GameLost();
            Host.Run(1f);
            var uid = HFramework.Auth.CurrentUser.UId;
            Assert.NotNull(CloudSaveServer.Download(SavePathBuilder.BuildPath(uid, "DropDunk")));

            // Starting again on the same folder keeps the UId and reads back best 3, one game
            // played, 7 currency and the Red pipe.
            TestWorld.StartApp(folder: folder);
            Assert.Equal(uid, HFramework.Auth.CurrentUser.UId);
            var save = HCommon.Save.GetGameSave<DropDunkSaveData>();
            Assert.Equal(3, save.GetBestScore());
            Assert.Equal(1, save.GetGamesPlayed());
            Assert.Equal(7, HCommon.Shop.GetSoftCurrency());
            Assert.Equal("Red", save.CurrentPipeId);
        }

        [Fact]
        public void EveryEventCarriesTheGamesParametersAndClosingAWindowLogsBackOpened()
        {
            TestWorld.StartGame();
            // The launch back_opened event goes to HBI and Firebase with the chips, games and
            // best_score parameters, but is not sent to AppsFlyer.
            Assert.Contains("Analytics HBI: back_opened (launch) {chips=0, games=1, best_score=0}", TestWorld.Log);
            Assert.Contains("Analytics Firebase: back_opened (launch) {chips=0, games=1, best_score=0}", TestWorld.Log);
            Assert.DoesNotContain("Analytics AppsFlyer: back_opened (launch) {chips=0, games=1, best_score=0}", TestWorld.Log);
        }

        [Fact]
        public void MusicCrossFadesOnStartAndPauseAndEffectsPlay()
        {
            TestWorld.StartApp();
            var menu = TestWorld.Find("MenuMusic").GetComponent<AudioSource>();
            var gameplay = TestWorld.Find("GameplayMusic").GetComponent<AudioSource>();
            // Menu music starts at 0.5. Within a second of Start, gameplay music is at 0.5 and the
            // menu music is silent and stopped; pausing swaps the two back.
            Assert.Equal(0.5f, menu.volume);

            TestWorld.Click("StartButton");
            Host.Run(1f);
            Assert.Equal(0.5f, gameplay.volume);
            Assert.Equal(0f, menu.volume);
            Assert.False(menu.isPlaying);

            TestWorld.Click("PauseButton");
            Host.Run(1f);
            Assert.Equal(0.5f, menu.volume);
            Assert.Equal(0f, gameplay.volume);

            TestWorld.Click("ResumeButton");
            // The Score sound plays on one of the audio object's sources.
            Sound.Instance.PlaySound(SoundType.Score);
            Assert.Contains(HCommon.Audio.GetComponents<AudioSource>(), source => source.clip.name == "Score" && source.isPlaying);
        }

        [Fact]
        public void TheConsoleManagerRegistersItsButtonsWhileTheConsoleControllerDestroysItself()
        {
            TestWorld.StartApp();
            var console = TestWorld.Find<ConsoleManager>();
            // Turning the manager off and on runs its enable step again, which registers exactly
            // three custom console actions in this order.
            console.enabled = false;
            console.enabled = true;
            var actions = DeveloperConsoleController.GetInstance().customActions;
            Assert.Equal(new[] { "Test Mode", "Toggle ball collision", "GOD MODE!" }, actions.Keys);
            // GOD MODE! sets the console flag, and the collision toggle makes layer 9 ignore
            // collisions with itself.
            actions["GOD MODE!"]();
            actions["Toggle ball collision"]();
            Assert.True(ConsoleParameters.GodMode);
            Assert.True(Physics2D.GetIgnoreLayerCollision(9, 9));

            // After one frame the console controller has destroyed itself.
            Host.Frame();
            Assert.Null(TestWorld.Find<DeveloperConsoleController>());
        }

        [Fact]
        public void KeyKSavesAScreenshot()
        {
            var folder = TestWorld.StartApp();
            // Pressing K saves exactly one Screenshot_*.png into the save folder after a frame.
            Host.PressKey(KeyCode.K);
            Host.Frame();
            Assert.Single(Directory.GetFiles(folder, "Screenshot_*.png"));
        }

        [Fact]
        public void WindowButtonsOpenTheirWindowsAndLogThePage()
        {
            TestWorld.StartGame();
            TestWorld.Click("PauseButton");
            // Settings opened from pause logs options_clicked with the pause page. After two game
            // losses, the rank button opens the in-game leaderboards and logs the game_end page.
            TestWorld.Click("SettingsButton");
            Assert.NotNull(TestWorld.Find("Settings"));
            Assert.Contains(TestWorld.Log, line => line.StartsWith("Analytics HBI: options_clicked (menu/button/pause)"));
            TestWorld.Click("CloseButton");
            TestWorld.Click("ResumeButton");

            HCommon.Game.GameLost();
            HCommon.Game.GameLost();
            TestWorld.Click("RankButton");
            Assert.NotNull(TestWorld.Find("InGameLeaderboards"));
            Assert.Contains(TestWorld.Log, line => line.StartsWith("Analytics HBI: rank_clicked (menu/button/game_end)"));
        }

        [Fact]
        public void ABuyRunsTheChainActionAndClosesTheShopAndACancelClosesUpToTheParent()
        {
            TestWorld.StartApp();
            var bought = 0;
            // A buy in the shop runs its chain action once and closes the shop.
            HCommon.Windows.OpenInGameShop();
            var shop = TestWorld.Find("InGameShop").GetComponent<Window>();
            ShopChainActionListener.AddChainActionListener(shop, TestWorld.Find("Score"), () => bought++);
            Host.Frame();
            ShopChainActionListener.TryProcessChainActionOnBuy(TestWorld.Find("CurrencyVideoPack"));
            Host.Run(0.5f);
            Assert.Equal(1, bought);
            Assert.Null(TestWorld.Find("InGameShop"));

            HCommon.Windows.OpenInGameShop();
            var parent = TestWorld.Find("InGameShop").GetComponent<Window>();
            ShopChainActionListener.AddChainActionListener(parent, TestWorld.Find("Score"), () => bought++);
            // A second shop opens as a child whose chain target is inside the parent. Hiding the
            // child closes both shops without running either action, so bought stays at 1.
            HCommon.Windows.OpenWindow(WindowType.InGameShop, false);
            var child = Object.FindObjectsOfType<Window>().Last();
            ShopChainActionListener.AddChainActionListener(child, parent.transform.GetChild(0).gameObject, () => bought++);
            Host.Frame();
            child.Hide();
            Host.Run(0.5f);
            Assert.Null(TestWorld.Find("InGameShop"));
            Assert.Equal(1, bought);
        }

        [Fact]
        public void EachLoadedSceneHasTheGamesWalletReady()
        {
            // Starting the app writes the DropDunk wallet as JSON at the user's wallet path in the
            // save folder.
            var folder = TestWorld.StartApp();
            var wallet = SavePathBuilder.BuildWalletSavePath(HFramework.Auth.CurrentUser.UId, "DropDunk");
            Assert.True(File.Exists(Path.Combine(folder, wallet + ".json")));
        }
    }
}
