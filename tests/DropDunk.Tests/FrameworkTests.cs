/*
 * Exercises the framework services directly, without the gameplay scene: soft currency,
 * buyability, local and cloud saves, merging, the retention gift and anonymous sign-in.
 * TestWorld.Reset builds a fresh world and returns its save folder. Passing that folder back to
 * Reset acts as the next run on the same device, which is how the persistence tests check what
 * survives. The tests inspect uploads through CloudSaveServer, using paths built from the current
 * user's UId.
 */
using System.Collections.Generic;
using System.IO;
using Backend;
using H.Common;
using H.Common.Analytics;
using H.Framework;
using H.Framework.PlayerSave;
using H.Games.DropDunk.Saves;
using H.Internal;
using H.Internal.Save;
using UnityEngine;
using Xunit;

namespace DropDunk.Tests
{
    /// <summary>The rules of the framework's services: currency, economy, saves, merging, retention gift, analytics, sign-in.</summary>
    public class FrameworkTests
    {
        /// <summary>
        /// Path of the DropDunk game save for whoever is signed in; it is built on each read
        /// because the UId can change after a reset or user deletion.
        /// </summary>
        private static string GamePath => SavePathBuilder.BuildPath(HFramework.Auth.CurrentUser.UId, "DropDunk");

        [Fact]
        public void SoftCurrencyIsAddedAndSpentButNeverBelowZero()
        {
            TestWorld.Reset();
            var updates = new List<long>();
            HCommon.Shop.OnSoftCurrencyUpdate += updates.Add;

            // Adding 30 succeeds, removing 50 fails with no change, and removing 20 leaves 10. The
            // update event fires only on the two successful changes, so it sees 30 and then 10.
            Assert.True(HCommon.Shop.TryAddSoftCurrency(30));
            Assert.False(HCommon.Shop.TryRemoveSoftCurrency(50));
            Assert.True(HCommon.Shop.TryRemoveSoftCurrency(20));

            Assert.Equal(10, HCommon.Shop.GetSoftCurrency());
            Assert.Equal(new long[] { 30, 10 }, updates);
        }

        [Fact]
        public void AnItemCanBeBoughtWhenOneNotOwnedIsAffordable()
        {
            TestWorld.Reset();
            // Orange is owned from the start, and with zero currency nothing is buyable. 20 coins
            // make some unowned item affordable, and once Blue is also owned, none is left to buy.
            Assert.Contains("Orange", HCommon.Save.GetGameWallet().GetVanityItems("balls"));
            Assert.False(HFramework.Economy.CanBuyAnyItem());

            HCommon.Shop.TryAddSoftCurrency(20);
            Assert.True(HFramework.Economy.CanBuyAnyItem());

            var wallet = HCommon.Save.GetGameWallet();
            wallet.AddVanityItem("balls", "Blue");
            Assert.False(HFramework.Economy.CanBuyAnyItem());
        }

        [Fact]
        public void SavesAreReadBackNextRunAndOnlyTheNotLocalOnesAreUploaded()
        {
            var folder = TestWorld.Reset();
            var save = HCommon.Save.GetGameSave<DropDunkSaveData>();
            // Passing true writes the save to the local folder as JSON but uploads nothing.
            save.SetBestScore(5, true);
            Assert.True(File.Exists(Path.Combine(folder, GamePath + ".json")));
            Assert.Null(CloudSaveServer.Download(GamePath));

            // Saving with false uploads the game save, while the system settings saved the same
            // way are still not found in the cloud.
            HCommon.Save.SaveGame(save, false);
            HInternal.Save.SaveSystemSettings(ScriptableObject.CreateInstance<SystemSettingsSave>(), false);
            Assert.NotNull(CloudSaveServer.Download(GamePath));
            Assert.Null(CloudSaveServer.Download(SettingsSavePathBuilder.BuildSystemSettingsPath(HFramework.Auth.CurrentUser.UId)));

            // Resetting on the same folder acts as the next run, and the best score of 5 is read
            // back from disk.
            TestWorld.Reset(folder: folder);
            Assert.Equal(5, HCommon.Save.GetGameSave<DropDunkSaveData>().GetBestScore());
        }

        [Fact]
        public void MergingKeepsTheBestOfBothSaves()
        {
            TestWorld.Reset();
            var mine = ScriptableObject.CreateInstance<DropDunkSaveData>();
            var cloud = ScriptableObject.CreateInstance<DropDunkSaveData>();
            // The best score merges as the larger value in either direction: 3 merged with 7 gives
            // 7, and 7 merged with an empty save stays 7.
            mine.SetBestScore(3, false);
            cloud.SetBestScore(7, false);
            mine.MergeSave(cloud);
            cloud.MergeSave(ScriptableObject.CreateInstance<DropDunkSaveData>());
            Assert.Equal(7, mine.GetBestScore());
            Assert.Equal(7, cloud.GetBestScore());

            // A statistics merge keeps the higher session count (2 and 5 give 5) and the strongest
            // ID type seen. Online replaces offline, offline does not downgrade online, and
            // Facebook replaces online and is then kept.
            var statistics = Statistics(AnalyticsConst.VALUE_OFFLINE_ID, 2);
            statistics.MergeSave(Statistics(AnalyticsConst.VALUE_ONLINE_ID, 5));
            Assert.Equal(5, statistics.Sessions);
            Assert.Equal(AnalyticsConst.VALUE_ONLINE_ID, statistics.IDType);
            statistics.MergeSave(Statistics(AnalyticsConst.VALUE_OFFLINE_ID, 1));
            Assert.Equal(AnalyticsConst.VALUE_ONLINE_ID, statistics.IDType);
            statistics.MergeSave(Statistics(AnalyticsConst.VALUE_FACEBOOK_ID, 1));
            Assert.Equal(AnalyticsConst.VALUE_FACEBOOK_ID, statistics.IDType);
            statistics.MergeSave(Statistics(AnalyticsConst.VALUE_ONLINE_ID, 1));
            Assert.Equal(AnalyticsConst.VALUE_FACEBOOK_ID, statistics.IDType);

            // The cloud wallet is the local wallet's JSON with the device id replaced, so the
            // merge counts its 10 coins as earned on another device. The local 10 + 5 plus those
            // 10 gives 25. Merging the same cloud wallet a second time adds nothing more.
            var wallet = ScriptableObject.CreateInstance<PlayerGameWalletSave>();
            wallet.AddCurrency(10);
            var otherDevice = JsonUtility.ToJson(wallet).Replace(HFramework.Auth.DeviceId, "other-device");
            var cloudWallet = ScriptableObject.CreateInstance<PlayerGameWalletSave>();
            JsonUtility.FromJsonOverwrite(otherDevice, cloudWallet);
            cloudWallet.AddVanityItem("balls", "Blue");
            wallet.AddCurrency(5);
            wallet.MergeSave(cloudWallet);
            wallet.MergeSave(cloudWallet);
            Assert.Equal(25, wallet.GameCurrency);
            Assert.Contains("Blue", wallet.GetVanityItems("balls"));
        }

        /// <summary>
        /// Builds an unsaved statistics record with the given ID type and session count for the
        /// merge checks.
        /// </summary>
        private static StatisticsSaveData Statistics(string idType, int sessions)
        {
            var statistics = ScriptableObject.CreateInstance<StatisticsSaveData>();
            statistics.IDType = idType;
            statistics.Sessions = sessions;
            return statistics;
        }

        [Fact]
        public void TheRetentionGiftIsTheFirstItemNotOwnedThenCashAndEachClaimRestartsTheTimer()
        {
            // The first gift is Blue, the first ball not yet owned, due in about 10 seconds.
            // Claiming it adds Blue to the wallet, makes Red next and restarts the timer at about
            // 300 seconds.
            TestWorld.Reset();
            var retention = HCommon.RetentionBonus;
            Assert.Equal("Blue", retention.GetNextBonusID());
            Assert.InRange(retention.GetTimeLeftToGift(), 9, 10);

            Assert.Equal("Blue", retention.ClaimGift());
            Assert.Contains("Blue", HCommon.Save.GetGameWallet().GetVanityItems("balls"));
            Assert.Equal("Red", retention.GetNextBonusID());
            Assert.InRange(retention.GetTimeLeftToGift(), 299, 300);

            // Red is claimed next, and the third claim returns cashID. That leaves 25 soft
            // currency, and the statistics count all three claims.
            retention.ClaimGift();
            Assert.Equal("cashID", retention.ClaimGift());
            Assert.Equal(25, HCommon.Shop.GetSoftCurrency());
            Assert.Equal(3, HCommon.Save.GetGameStatisticsSaveData().GetParamIfExist(AnalyticsConst.VALUE_GIFTS_CLAIMED));
        }

        [Fact]
        public void TheAnonymousUserSurvivesARestartAndDeletingTheUserRemovesItsSaves()
        {
            // Saving once puts the user's saves on disk and in the cloud, and a restart on the
            // same folder keeps the same anonymous UId.
            var folder = TestWorld.Reset();
            var uid = HFramework.Auth.CurrentUser.UId;
            HCommon.Save.SaveGame(HCommon.Save.GetGameSave<DropDunkSaveData>(), false);

            TestWorld.Reset(folder: folder);
            Assert.Equal(uid, HFramework.Auth.CurrentUser.UId);

            // DeleteUser removes both the user's local save folder and its cloud game save.
            HFramework.Auth.DeleteUser();
            Assert.False(Directory.Exists(Path.Combine(folder, "playerSaves", uid)));
            Assert.Null(CloudSaveServer.Download(GamePath));
        }
    }
}
