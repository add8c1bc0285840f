/*
 * Drives the start, customization and result windows through TestWorld as a player would: each
 * test resets or starts the app, clicks named objects, runs host time and then checks the wallet,
 * saves, log lines and which objects are active. Calling Reset or StartApp again on the same
 * folder acts as a later launch over the same saved data. The cross-promo and sprite tests run
 * inside a LocalImageServer so image fetches are answered locally, and the gift timer test also
 * sleeps on the real clock because that timer reads it.
 */
using System.IO;
using H.Common;
using H.Common.Analytics;
using H.Common.Utils;
using H.Framework;
using H.Framework.Config;
using H.Framework.Utils;
using H.Games.DropDunk.Code.Core;
using H.Games.DropDunk.Saves;
using H.Internal.Windows.InGameWindows.CurrencyAddAnimation;
using H.Internal.Windows.RetentionBonus;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace DropDunk.Tests
{
    /// <summary>The start, customization and result windows' extras.</summary>
    public class WindowJobTests
    {
        /// <summary>Plays a game to its end and opens the Result window; the games played before it are made even or odd.</summary>
        private static void OpenResult(bool evenGames, string folder = null)
        {
            // Passing a folder keeps whatever was saved there before into this game.
            TestWorld.StartGame(folder: folder);
            if (evenGames)
            {
                // One extra counted game makes the total even, which decides whether the currency
                // video is offered.
                HCommon.Save.GetGameSave<DropDunkSaveData>().AddGamesPlayed(true);
            }

            HCommon.Game.GameLost();
            // After a loss NoThanksButton must be clicked before the Result window follows; the
            // half second lets it open.
            TestWorld.Click("NoThanksButton");
            Host.Run(0.5f);
        }

        /// <summary>
        /// TestWorld.Find returns null for inactive objects, so a non-null result means active and
        /// clickable.
        /// </summary>
        private static bool IsActive(string name) => TestWorld.Find(name) != null;

        [Fact]
        public void TheCurrencyVideoAddsTheConfiguredCurrencyWithTheCoinAnimation()
        {
            OpenResult(true);
            Assert.True(IsActive("CurrencyVideoButton"));
            TestWorld.Click("CurrencyVideoButton");
            // The wallet is credited at the click, before the coin animation finishes.
            Assert.Equal(25, HCommon.Shop.GetSoftCurrency());
            var animation = TestWorld.Find<AddCurrencyAnimation>();
            Assert.NotNull(animation);
            // Eight seconds lets the animation hide its object; the video button is gone too, so
            // it is offered once per result.
            Host.Run(8f);
            Assert.False(animation.gameObject.activeSelf);
            Assert.False(IsActive("CurrencyVideoButton"));
        }

        [Fact]
        public void AnItemIsBoughtWhenAffordableAndPickedAtOnceAndAFailedSpendOpensTheShop()
        {
            var folder = TestWorld.Reset();
            // Currency added after Reset but before StartApp on the same folder means the app
            // starts with 30 and shows the affordable mark.
            HCommon.Shop.TryAddSoftCurrency(30);
            TestWorld.StartApp(folder: folder);
            Assert.True(IsActive("AvailableMark"));

            TestWorld.Click("CustomizeButton");
            TestWorld.Click("balls/Blue");
            // Blue costs 20 here (30 down to 10), and buying it both stores it in the balls wallet
            // and equips it at once.
            Assert.Equal(10, HCommon.Shop.GetSoftCurrency());
            Assert.Contains("Blue", HCommon.Save.GetGameWallet().GetVanityItems("balls"));
            Assert.Equal("Ball_Blue", GamestateController.Instance.Gamestate.CurrentBall.name);
            Assert.Contains(TestWorld.Find("balls/Blue").GetComponentsInChildren<Image>(), i => i.name == "Selected");

            // With 10 left Wood is unaffordable: the balance stays 10 and the in-game shop opens
            // instead.
            TestWorld.Click("players/Wood");
            Assert.Equal(10, HCommon.Shop.GetSoftCurrency());
            Assert.NotNull(TestWorld.Find("InGameShop"));

            // Relaunching on the folder shows the equipped ball was saved, and with 10 left
            // nothing is affordable, so the mark is hidden.
            TestWorld.StartApp(folder: folder);
            Assert.Equal("Ball_Blue", GamestateController.Instance.Gamestate.CurrentBall.name);
            Assert.False(IsActive("AvailableMark"));

            // the mark shows again once a purchase leaves an item affordable
            HCommon.Shop.TryAddSoftCurrency(80);
            TestWorld.Click("CustomizeButton");
            TestWorld.Click("balls/Purple");
            TestWorld.Click("CloseButton");
            Assert.True(IsActive("AvailableMark"));
        }

        [Fact]
        public void TheRetentionGiftCountsDownAndOnceReadyIsClaimedIntoTheWallet()
        {
            var folder = TestWorld.StartApp();
            // A fresh start waits about ten seconds for the first gift; 09 allows for a second
            // ticking over before the check.
            Assert.Matches("^00:00:(09|10)$", TestWorld.Text("RetentionTime"));

            TestWorld.Reset(folder: folder);
            // Set after Reset, which would otherwise clear it, this stamp puts the gift 20 seconds
            // in the past so it is ready at launch.
            PlayerPrefs.SetInt("timeBonusStamp_key", (int)DateTimeHelper.TimestampSeconds() - 20);
            TestWorld.StartApp(folder: folder);
            TestWorld.Click("CustomizeButton");
            Assert.Equal("YOUR GIFT IS READY!", TestWorld.Text("GiftInfo"));

            TestWorld.Click("GiftButton");
            Assert.Contains("Blue", HCommon.Save.GetGameWallet().GetVanityItems("balls"));
            Assert.NotNull(TestWorld.Find<ItemRecieveAnimation>());
            // Claiming restarts the timer at about five minutes; 299 allows for the clock ticking
            // during the claim.
            Assert.InRange(HCommon.RetentionBonus.GetTimeLeftToGift(), 299, 300);
            Assert.Equal(1, HCommon.Save.GetGameStatisticsSaveData().GetParamIfExist(AnalyticsConst.VALUE_GIFTS_CLAIMED));

            Host.Run(3f);
            // Once the receive animation has run, the claimed item's label text is empty.
            Assert.Equal(string.Empty, TestWorld.Find("balls/Blue").GetComponentInChildren<Text>().text);
            Assert.Equal("Ball_Blue", GamestateController.Instance.Gamestate.CurrentBall.name);

            // the gift timer runs on the real clock: a real second passes before the Start window's countdown ticks
            TestWorld.Click("CloseButton");
            System.Threading.Thread.Sleep(1000);
            Host.Run(1.5f);
            // Five minutes minus the real second slept gives a reading of 00:04:5x.
            Assert.Matches("^00:04:5\\d$", TestWorld.Text("RetentionTime"));
            Assert.DoesNotContain(TestWorld.Log, line => line.StartsWith("Error"));
        }

        [Fact]
        public void ShareHidesAndRecoloursTheScreenCapturesItAndHandsItToTheShareSheet()
        {
            OpenResult(false);
            // Clicking without a frame shows the capture state: restart hidden and the score
            // recoloured to the top bar colour.
            Host.Click(TestWorld.Find("ShareButton"));
            Assert.False(IsActive("RestartButton"));
            Assert.Equal(HCommon.Config.GetGameConfig().TopBarColor, TestWorld.Find("CurrentScore").GetComponent<Text>().color);
            // A frame later the UI is back and the loader and camera flash show.
            Host.Frame();
            Assert.True(IsActive("RestartButton"));
            Assert.True(IsActive("AsyncLoader"));
            Assert.True(IsActive("CameraFlash"));

            Host.Run(1.2f);
            var share = TestWorld.Find<NativeShare>();
            Assert.Equal(HCommon.Config.GetGameConfig().ShareText, share.sharedBody);
            Assert.True(File.Exists(share.sharedFilePath));
        }

        [Fact]
        public void TheCrossPromoButtonShowsOnceItsImageIsFetchedAndOpensThePromotedGame()
        {
            using (new LocalImageServer())
            {
                TestWorld.StartApp();
                var promo = TestWorld.Find("CrossPromoButton").GetComponent<CanvasGroup>();
                // The promo button fades in only after its image arrives, so frames run until
                // alpha reaches 1, for at most two seconds.
                Assert.True(TestWorld.RunUntil(() => promo.alpha == 1f, 2f));
                TestWorld.Click("CrossPromoButton");
                // The click logs an analytics event naming the promoted game and opens its URL,
                // which Host.OpenedURLs records.
                Assert.Contains(TestWorld.Log, line => line.StartsWith("Analytics HBI: cross_promo_click") && line.Contains("promo_game=RoadHop"));
                Assert.Contains(HCommon.Config.GetConfig<CrossPromoConfig>().PromotedGame.promoUrl, Host.OpenedURLs);

                // A fresh folder and an odd game count make the result show the cross-promo
                // banner.
                OpenResult(false, TestWorld.Reset());
                Assert.True(IsActive("CrossPromoBanner"));
            }
        }

        [Fact]
        public void TheResultBannerIsTheCurrencyVideoOnEvenGamesAtMostThreeTimesElseOrAfterItTheCrossPromo()
        {
            using (new LocalImageServer())
            {
                TestWorld.StartGame();
                for (var game = 1; game <= 8; game++)
                {
                    HCommon.Game.GameLost();
                    HCommon.Game.GameLost();
                    Host.Run(0.5f);
                    var currencyVideo = IsActive("CurrencyVideoButton");
                    // Only games 2, 4 and 6 offer the video: game 8 is even but the three-time
                    // limit is spent.
                    Assert.Equal(game % 2 == 0 && game < 8, currencyVideo);
                    Assert.Equal(!currencyVideo, IsActive("CrossPromoBanner"));
                    if (currencyVideo)
                    {
                        TestWorld.Click("CurrencyVideoButton");
                        // Watching the video replaces it with the cross-promo banner in the same
                        // result.
                        Assert.True(IsActive("CrossPromoBanner"));
                    }

                    TestWorld.Click("RestartButton");
                    Host.Run(1f);
                    TestWorld.Click("StartButton");
                }
            }
        }

        [Fact]
        public void TheCrossPromoFallsBackOnABackfillGameWhenThePromotedGameIsThisOne()
        {
            TestWorld.Reset();
            var config = HFramework.Config.GetConfig<CrossPromoConfig>();
            // Host.Set writes the config's private promotedGame field so the promoted game names
            // this game.
            Host.Set(config, "promotedGame", new PromoGame { gameName = "DropDunk" });
            Assert.Equal("StackTower", HFramework.CrossPromo.GetPromoGame());
        }

        [Fact]
        public void CachedSpritesComeFromTheDiskOnTheSecondFetch()
        {
            using (var server = new LocalImageServer())
            {
                var folder = TestWorld.Reset();
                Sprite first = null;
                Singleton<CachedSpritesController>.GetInstance().GetSprite("http://localhost:8765/buttons/rate.png?width=64", s => first = s, true);
                Host.Frame();
                Assert.Equal(2, first.texture.width);
                // The cache path drops the query string and joins host and port without the colon.
                Assert.True(File.Exists(Path.Combine(folder, "DorraniaCache/localhost8765/buttons/rate.png")));

                TestWorld.Reset(folder: folder);
                Sprite second = null;
                // After a reset on the same folder, the same URL without its query is read from
                // the disk file, so the server still counts one request.
                Singleton<CachedSpritesController>.GetInstance().GetSprite("http://localhost:8765/buttons/rate.png", s => second = s, true);
                Host.Frame();
                Assert.Equal(3, second.texture.height);
                Assert.Equal(1, server.Requests);
            }
        }
    }
}
