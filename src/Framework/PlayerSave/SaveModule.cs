/*
 * Keeps one in-memory instance per save path: Get returns the cached one when its type matches,
 * and otherwise loads the file into a new ScriptableObject, caches it and merges the cloud copy
 * into it. Every write goes through Save, which writes the JSON file and, for a non-local save
 * with localOnly false, uploads the same text. Paths are built from the current user's UId and the
 * game name, so when the user changes the cache has to be cleared or re-keyed, which ForgetSaves
 * and MoveSavesTo do.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Backend;
using H.Common;
using H.Internal.Save;
using UnityEngine;

namespace H.Framework.PlayerSave
{
    /// <summary>
    /// The player's saves: JSON files in persistentDataPath under the save paths of the current user and game. A save
    /// that is not IsLocal is also uploaded to the cloud when saved with localOnly false; a save found in the cloud is
    /// merged (each class's MergeSave) when it is first read after sign-in, and saved.
    /// </summary>
    public class SaveModule : MonoBehaviour
    {
        /// <summary>
        /// Keyed by the relative save path without extension; FilePath adds the data folder and
        /// ".json".
        /// </summary>
        private readonly Dictionary<string, AbstractSaveData> saves = new Dictionary<string, AbstractSaveData>();

        /// <summary>
        /// Read on every call, so each path follows the current user.
        /// </summary>
        private static string Uid => HFramework.Auth.CurrentUser.UId;

        private static string GameName => HCommon.Config.GetGameConfig().GameName;

        public T GetGameSave<T>() where T : GameSaveData
        {
            return Get<T>(SavePathBuilder.BuildPath(Uid, GameName));
        }

        public T GetLocalGameSave<T>() where T : GameSaveData
        {
            // Same path and same cached instance as GetGameSave.
            return GetGameSave<T>();
        }

        public PlayerGameWalletSave GetGameWallet()
        {
            var path = SavePathBuilder.BuildWalletSavePath(Uid, GameName);
            // Decided before Get, which caches the wallet and may save it: the wallet counts as
            // new only when neither the cache nor the local file has it, even if a cloud copy is
            // then merged in.
            var isNew = !saves.ContainsKey(path) && !File.Exists(FilePath(path));
            var wallet = Get<PlayerGameWalletSave>(path);
            if (isNew)
            {
                // free items are owned from the start
                foreach (var shop in HCommon.Config.GetGameConfig().EconomyConfig.VanityShop)
                {
                    // Example: a category whose items cost 0, 0 and 50 gets the first two ids.
                    // These additions stay in memory until the wallet is next saved.
                    shop.VanityItemsShopList.Where(i => i.Price == 0).ToList().ForEach(i => wallet.AddVanityItem(shop.ItemsCategory, i.ID));
                }
            }

            return wallet;
        }

        public StatisticsSaveData GetGameStatisticsSaveData()
        {
            var statistics = Get<StatisticsSaveData>(SavePathBuilder.BuildStatisticsGamePath(Uid, GameName));
            // Set on every fetch so that SaveStatistics later picks the game path rather than the
            // profile path.
            statistics.IsGame = true;
            return statistics;
        }

        public StatisticsSaveData GetProfileStatisticsSave()
        {
            return Get<StatisticsSaveData>(SavePathBuilder.BuildStatisticsProfilePath(Uid));
        }

        public PlayerProfileSave GetProfile()
        {
            return Get<PlayerProfileSave>(SavePathBuilder.BuildPath(Uid));
        }

        public void SaveGame<T>(T data, bool localOnly) where T : AbstractSaveData
        {
            string path;
            // The path follows the runtime type: the wallet and the hub tutorial settings have
            // their own paths, and any other type is written to the game save path.
            if (data is PlayerGameWalletSave)
            {
                path = SavePathBuilder.BuildWalletSavePath(Uid, GameName);
            }
            else if (data is HubTutorialSettingsSave)
            {
                // Hub tutorial settings are kept per user, not per game.
                path = SettingsSavePathBuilder.BuildHubTutorialSettingsPath(Uid);
            }
            else
            {
                path = SavePathBuilder.BuildPath(Uid, GameName);
            }

            Save(data, path, localOnly);
        }

        public void SaveProfile(PlayerProfileSave profile, bool localOnly)
        {
            Save(profile, SavePathBuilder.BuildPath(Uid), localOnly);
        }

        public void SaveStatistics(StatisticsSaveData statistics, bool localOnly)
        {
            var path = statistics.IsGame
                ? SavePathBuilder.BuildStatisticsGamePath(Uid, GameName)
                : SavePathBuilder.BuildStatisticsProfilePath(Uid);
            Save(statistics, path, localOnly);
        }

        public void SaveRemindersSettings(RemindersSettingsSave settings, bool localOnly)
        {
            Save(settings, SettingsSavePathBuilder.BuildRemindersSettingsPath(Uid), localOnly);
        }

        public void SaveSystemSettings(SystemSettingsSave settings, bool localOnly)
        {
            Save(settings, SettingsSavePathBuilder.BuildSystemSettingsPath(Uid), localOnly);
        }

        /// <summary>
        /// Re-keys every cached save from oldUid to newUid, writes each one locally at its new
        /// path, then merges the new user's cloud copy in, which also uploads the merged result.
        /// Only saves in the cache move; files never loaded stay in the old folder.
        /// </summary>
        public void MoveSavesTo(string oldUid, string newUid)
        {
            // A snapshot is taken first because the dictionary is cleared and refilled inside the
            // loop.
            var moved = saves.ToList();
            saves.Clear();
            foreach (var save in moved)
            {
                // Only the "playerSaves/<uid>/" segment is replaced; a key without that segment
                // keeps its old path.
                var path = save.Key.Replace($"playerSaves/{oldUid}/", $"playerSaves/{newUid}/");
                saves[path] = save.Value;
                Save(save.Value, path, true);
                MergeWithCloud(save.Value, path);
            }
        }

        public void ForgetSaves()
        {
            saves.Clear();
        }

        public void DeleteUserSaves(string uid)
        {
            // The cache is cleared first so that a later Get cannot return a save that has been
            // deleted.
            ForgetSaves();
            var folder = Path.Combine(Application.persistentDataPath, "playerSaves", uid);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }

            // Removes the cloud copies under the same relative folder as the local one.
            CloudSaveServer.DeleteFolder($"playerSaves/{uid}");
        }

        private T Get<T>(string path) where T : AbstractSaveData
        {
            AbstractSaveData save;
            // A cached save of another type at this path is replaced by a new instance.
            if (saves.TryGetValue(path, out save) && save is T)
            {
                return (T)save;
            }

            // CreateInstance gives default field values, and FromJsonOverwrite then sets only the
            // fields present in the file.
            var typed = ScriptableObject.CreateInstance<T>();
            var file = FilePath(path);
            if (File.Exists(file))
            {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), typed);
            }

            // Cached before the merge, so the instance that gets merged and saved is the one
            // callers get back.
            saves[path] = typed;
            MergeWithCloud(typed, path);
            return typed;
        }

        private void MergeWithCloud(AbstractSaveData save, string path)
        {
            // A null download means there is no cloud copy: the local state is kept and nothing is
            // uploaded.
            var cloudCopy = CloudSaveServer.Download(path);
            if (cloudCopy == null)
            {
                return;
            }

            // The cloud JSON goes into a fresh instance of the same runtime type, so the cast
            // inside MergeSave succeeds.
            var other = (AbstractSaveData)ScriptableObject.CreateInstance(save.GetType());
            JsonUtility.FromJsonOverwrite(cloudCopy, other);
            save.MergeSave(other);
            // localOnly false, so a merged save that is not local is written to disk and uploaded
            // back.
            Save(save, path, false);
        }

        private void Save(AbstractSaveData data, string path, bool localOnly)
        {
            var json = JsonUtility.ToJson(data);
            var file = FilePath(path);
            // Creates the user's folders on the first write.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, json);
            // Uploads exactly the JSON written to disk; a save whose IsLocal is true never reaches
            // the cloud.
            if (!localOnly && !data.IsLocal)
            {
                CloudSaveServer.Upload(path, json);
            }
        }

        private static string FilePath(string path)
        {
            // Example: "playerSaves/u1/game" becomes
            // <persistentDataPath>/playerSaves/u1/game.json.
            return Path.Combine(Application.persistentDataPath, path + ".json");
        }
    }
}
