/*
 * A Unity config asset for a timed retention gift: an on/off flag, an ordered list of item gifts
 * and one cash bonus. Each gift gets its wait from the itemTimer it inherits from
 * RetentionBonusItemBase. Item gifts add an ID and a category, and the cash bonus adds an amount.
 * The GiftCash properties read and write straight through to the cash bonus object.
 */
using H.Framework.Config;
using H.Framework.PlayerSave;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace H.Framework.RetentionBonus
{
    [CreateAssetMenu(fileName = "RetentionBonusConfig.asset", menuName = "Dorrania/Config/Retention Bonus Config")]
    public class RetentionBonusConfig : AbstractConfig
    {
        [Header("Retention Bonus Controll")]
        [SerializeField]
        bool isEnabled = false;

        [Header("Retention Bonus Cash Bonus")]
        [SerializeField]
        RetentionCashBonus cashBonus;

        [Header("Retention Bonus Gifts")]
        [SerializeField]
        List<RetentionBonusItem> retentionBonusItems = new List<RetentionBonusItem>();

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public List<RetentionBonusItem> RetentionBonusItems
        {
            get { return retentionBonusItems; }
            set { retentionBonusItems = value; }
        }

        /// <summary>
        /// Both GiftCash properties need cashBonus to be set, because they dereference it directly.
        /// </summary>
        public int GiftCashAmount {
            get {
                return cashBonus.cashBonusValue;
            }
            set {
                cashBonus.cashBonusValue = value;
            }
        }

        public int GiftCashTimer
        {
            get
            {
                return cashBonus.itemTimer;
            }
            set
            {
                cashBonus.itemTimer = value;
            }
        }

        public RetentionCashBonus CashBonus {
            get => cashBonus;
            set => cashBonus = value;
        }
    }

    [Serializable]
    public class RetentionBonusItemBase
    {
        /// <summary>
        /// Wait in seconds. RetentionBonusModule compares it against the seconds passed since the
        /// countdown started.
        /// </summary>
        public int itemTimer;
    }


    [Serializable]
    public class RetentionBonusItem: RetentionBonusItemBase
    {
        public string itemID;
        public string itemCategory;
    }

    [Serializable]
    public class RetentionCashBonus: RetentionBonusItemBase
    {
        public int cashBonusValue = 0;
    }
}
