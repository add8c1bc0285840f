/*
 * Cloud-synced save of one game's currency and owned vanity items. AddCurrency touches only the
 * current device's record, GameCurrency sums all records, and MergeSave folds in another copy by
 * keeping, per device, the record with more Transactions and by uniting the owned ids of each
 * category. SaveLocally writes through HCommon.Save.SaveGame, which picks the wallet path from the
 * runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using H.Common;
using UnityEngine;

namespace H.Framework.PlayerSave
{
    /// <summary>
    /// The current game's wallet. The soft currency is the sum of one TransactionData per device, so that merging
    /// the wallets of two devices keeps, for each device, its record with the most transactions.
    /// </summary>
    [Serializable]
    public class PlayerGameWalletSave : AbstractSaveData
    {
        /// <summary>
        /// At most one record per DeviceID: AddCurrency and MergeSave look a device up before
        /// adding one.
        /// </summary>
        [SerializeField] private List<TransactionData> transactions = new List<TransactionData>();
        [SerializeField] private List<VanityItems> vanityItems = new List<VanityItems>();

        [Serializable]
        private class VanityItems
        {
            /// <summary>
            /// One entry per category; AddVanityItem keeps its ids free of duplicates.
            /// </summary>
            public string category;
            public List<string> ids = new List<string>();
        }

        /// <summary>
        /// false, so SaveModule also uploads the wallet whenever it is saved with localOnly false.
        /// </summary>
        public override bool IsLocal => false;

        /// <summary>
        /// Example: records with balances 50 and -20 give 30; an empty list gives 0.
        /// </summary>
        public long GameCurrency => transactions.Sum(t => t.Balance);

        public void AddCurrency(long value)
        {
            var deviceId = HFramework.Auth.DeviceId;
            // Only this device's record changes, so records of other devices pass through a merge
            // as they came.
            var own = transactions.Find(t => t.DeviceID == deviceId);
            if (own == null)
            {
                transactions.Add(new TransactionData(deviceId, value));
            }
            else
            {
                own.Balance += value;
            }
        }

        public List<string> GetVanityItems(string category)
        {
            // Returns null, not an empty list, for a category with nothing owned, and otherwise
            // the stored list itself.
            return vanityItems.Find(v => v.category == category)?.ids;
        }

        public void AddVanityItem(string category, string id)
        {
            var items = vanityItems.Find(v => v.category == category);
            if (items == null)
            {
                items = new VanityItems { category = category };
                vanityItems.Add(items);
            }

            // Keeps ids unique, so re-adding the other copy's ids in MergeSave adds nothing twice.
            if (!items.ids.Contains(id))
            {
                items.ids.Add(id);
            }
        }

        public override void MergeSave(AbstractSaveData mergeWith)
        {
            // The cast throws InvalidCastException if mergeWith is another save type.
            var other = (PlayerGameWalletSave)mergeWith;
            foreach (var record in other.transactions)
            {
                var ownIndex = transactions.FindIndex(t => t.DeviceID == record.DeviceID);
                if (ownIndex < 0)
                {
                    transactions.Add(record);
                }
                else if (record.Transactions > transactions[ownIndex].Transactions)
                {
                    transactions[ownIndex] = record;
                }
            }

            foreach (var items in other.vanityItems)
            {
                // A merge only adds owned items and never removes any.
                items.ids.ForEach(id => AddVanityItem(items.category, id));
            }
        }

        public override void SaveLocally()
        {
            HCommon.Save.SaveGame(this, true);
        }
    }
}
