/*
 * Holds a Unity-serializable wallet record: the device that wrote it, its balance and a count of
 * writes. The count starts at one on construction and grows by one on each balance assignment. Two
 * records compare equal only when device, balance and count all match.
 */
using System;
using System.Linq;
using UnityEngine;

namespace H.Framework.PlayerSave
{
    [Serializable]
    public class TransactionData
    {
        [SerializeField] private string deviceId;
        [SerializeField] private long balance;
        [SerializeField] private int transactions;

        public TransactionData(string deviceId, long balance)
        {
            this.deviceId = deviceId;
            this.balance = balance;
            transactions = 1;
        }

        public long Balance
        {
            get { return balance; }
            // Any assignment counts, even one that repeats the current value. For example,
            // constructing with 100 and then setting 100 leaves Balance at 100 and Transactions at
            // 2.
            set
            {
                balance = value;
                ++transactions;
            }
        }

        public int Transactions
        {
            get { return transactions; }
        }

        public string DeviceID
        {
            get { return deviceId; }
        }

        public override bool Equals(System.Object obj)
        {
            var other = obj as TransactionData;
            if (other == null)
                return false;
            if (this.transactions != other.transactions)
                return false;
            if (this.deviceId != other.deviceId)
                return false;
            if (this.balance != other.balance)
                return false;
            return true;
        }

        /// <summary>
        /// Sums the character hashes of deviceId, then adds the balance truncated to int. The count
        /// is left out, but equal records still hash alike because Equals also requires equal
        /// device and balance. deviceId must be non-null here.
        /// </summary>
        public override int GetHashCode()
        {
            int res = 0;
            foreach (char c in deviceId.ToList())
            {
                res += c.GetHashCode();
            }

            res += (int) balance;
            return res;
        }
    }
}
