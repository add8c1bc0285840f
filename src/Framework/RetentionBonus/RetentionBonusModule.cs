/*
 * Drives a timed retention gift: it works out which gift is next, how long is left, and hands the
 * gift out on claim. The next gift is the first configured item missing from the player's game
 * wallet. Once all items are owned, it falls back to the cash bonus. Timing lives in a
 * RetentionBonusService that is created lazily on its own persistent object. Awake starts that
 * timer only when none is stored; each claim restarts it and raises OnNewCountdownStart. A claim
 * also saves the wallet, bumps the gifts-claimed statistic and logs an analytics event.
 */
using System.Collections.Generic;
using H.Common;
using H.Common.Analytics;
using H.Common.Utils;
using H.Framework.Config;
using H.Framework.PlayerSave;
using H.Framework.Utils;
using UnityEngine;
using UnityEngine.Events;

namespace H.Framework.RetentionBonus
{
    public class RetentionBonusModule : MonoBehaviour
    {
        /// <summary>
        /// Filled on the first read of Service, which creates a new service object whenever this
        /// field is still null.
        /// </summary>
        private RetentionBonusService service;

        public UnityAction OnNewCountdownStart;

        private RetentionBonusService Service
        {
            get
            {
                if (service == null)
                    InitService();
                return service;
            }
        }

        private void InitService()
        {
            // The service sits on a separate object that carries DontDestroyOnLoad, so its cached
            // start time outlives scene changes.
            GameObject serviceObject = new GameObject("RetentionService");
            serviceObject.AddComponent<DontDestroyOnLoad>();
            service = serviceObject.AddComponent<RetentionBonusService>();
        }

        public static bool IsGiftModeEnabled
        {
            get
            {
                var config = HFramework.Config.GetConfig<RetentionBonusConfig>();
                return config.IsEnabled;
            }
        }

        void Awake()
        {
            // Passing false keeps any stored start time, so reopening the game does not restart
            // the countdown. Only the very first run stores one.
            Service.StartGiftTimer(false);
        }

        public int GetTimePassed()
        {
            return Service.GetTimePassed();
        }

        public bool IsRetentionEnabled()
        {
            return IsGiftModeEnabled;
        }

        public int GetTimeLeftToGift()
        {
            // The result turns negative once the gift is ready. For example, itemTimer 3600 with
            // 4000 seconds passed gives -400.
            return GetCurrentGift().itemTimer - GetTimePassed();
        }

        public string GetTimeLeftString()
        {
            // Clamped at zero, so a ready gift shows 00:00:00 instead of a negative span.
            return System.TimeSpan.FromSeconds(Mathf.Max(0, GetTimeLeftToGift())).ToString();
        }

        public RetentionBonusItemBase GetNextBonusItem()
        {
            return GetCurrentGift();
        }

        public string GetNextBonusID()
        {
            var gift = GetCurrentGift() as RetentionBonusItem;
            // The cash bonus has no item ID, so it is reported under the fixed ID cashID.
            // ClaimCurrentGift and GetItemValue use the same string.
            return gift == null ? "cashID" : gift.itemID;
        }

        public int GetCashBonusValue()
        {
            return GetCashBonus();
        }


        public static RetentionBonusItemBase GetCurrentGift()
        {
            var gameWallet = HCommon.Save.GetGameWallet();

            var rbConfig = HFramework.Config.GetConfig<RetentionBonusConfig>();
            // find first item withouth vanity item
            var rbItems = rbConfig.RetentionBonusItems;
            // Checks items in list order against the wallet's vanity items for each item's
            // category. A null list counts as not owned, so that item is returned.
            foreach (var rbItem in rbItems)
            {
                var vanityItems = gameWallet.GetVanityItems(rbItem.itemCategory);
                if(vanityItems == null || !vanityItems.Contains(rbItem.itemID))
                    return rbItem;
            }

            // Reached only when every configured item is owned or the list is empty. Callers spot
            // this case because the cast to RetentionBonusItem fails.
            var cashitem = rbConfig.CashBonus;

            return cashitem;
        }


        static int GetCashBonus()
        {
            var rbConfig = HFramework.Config.GetConfig<RetentionBonusConfig>();
            return rbConfig.GiftCashAmount;
        }

        public string ClaimGift()
        {
            return ClaimCurrentGift();
        }        

        private string ClaimCurrentGift()
        {
            
            // A null result here means the current gift is the cash bonus.
            var gift = GetCurrentGift() as RetentionBonusItem;

            string itemId = "cashID";

            var gameWallet = HCommon.Save.GetGameWallet();

            if (gift !=null)
            {
                gameWallet.AddVanityItem(gift.itemCategory, gift.itemID);
                itemId = gift.itemID;
            }
            else
            {
                gameWallet.AddCurrency(GetCashBonus());
            }

            // The wallet is saved before the timer restarts, so the claimed item is already owned
            // when GetCurrentGift next picks a gift.
            HCommon.Save.SaveGame<PlayerGameWalletSave>(gameWallet, true);

            UpdatePlayerStatistics();

            // For cash, the value is the configured cash amount and the category is cashID. For an
            // item, the value is its vanity shop price, looked up by the item's category.
            LogGiftClaimed(itemId, GetItemValue(itemId, gift == null ? string.Empty : gift.itemCategory), GetItemCategory(gift));

            // Forcing overwrites the stored start time, so the next countdown starts from now.
            Service.StartGiftTimer(true);

            if(OnNewCountdownStart != null)
                OnNewCountdownStart();
            
            return itemId;
        }

        private static void UpdatePlayerStatistics()
        {
            StatisticsSaveData statsSavedData = HCommon.Save.GetGameStatisticsSaveData();
            
            statsSavedData.IncrementEventParam(AnalyticsConst.VALUE_GIFTS_CLAIMED);
        }

        private static string GetItemCategory(RetentionBonusItem gift)
        {
            return gift == null ? "cashID" : gift.itemCategory;
        }

        /// <summary>
        /// Finds the vanity shop for the category, then the item by ID within it. Returns 0 when
        /// either one is missing. cashID skips the lookup and returns the cash amount.
        /// </summary>
        private int GetItemValue(string itemId, string itemCat)
        {
            if (itemId == "cashID")
            {
                return GetCashBonus();
            }

            GameEconomyConfig gec = HCommon.Config.GetGameConfig().EconomyConfig;
            VanityShop vs = gec.VanityShop.Find(x => x.ItemsCategory == itemCat);
            if (vs != null)
            {
                VanityShopItem vsi = vs.VanityItemsShopList.Find(x => x.ID == itemId);
                if (vsi != null)
                    return vsi.Price;
            }

            return 0;
        }

        private void LogGiftClaimed(string itemId, int itemVal, string itemCategory)
        {
            string eventName = "gift_claimed";
            string placement = AnalyticsConst.VALUE_MENU;
            string type = AnalyticsConst.VALUE_CUSTOM;
            string method = AnalyticsConst.VALUE_RETENTION;
            
            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams.Add(AnalyticsConst.PARAM_ITEMID, itemId);
            eventParams.Add(AnalyticsConst.PARAM_CATEGORY, itemCategory);
            eventParams.Add(AnalyticsConst.PARAM_ITEM_VALUE, itemVal);

            AnalyticsTarget target = AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer;

            CustomEventData eventData = new CustomEventData(eventName, placement, type, method, eventParams, target);
            HCommon.Analytics.LogCustomEvent(eventData);
        }

        /// <summary>
        /// True when the shop item's ID and the category both match some configured retention gift.
        /// False when no config is loaded or nothing matches.
        /// </summary>
        public static bool IsGift(VanityShopItem item, string category)
        {
            RetentionBonusConfig conf = HFramework.Config.GetConfig<RetentionBonusConfig>();
            if (conf == null)
                return false;
            foreach (var r in conf.RetentionBonusItems)
            {
                if (r.itemID == item.ID && r.itemCategory == category)
                    return true;
            }
            return false;
        }
    }
}
