/*
 * Soft-currency and vanity shop logic over the saved game wallet: every balance change goes
 * through ChangeSoftCurrency, which updates the wallet, saves it and raises OnSoftCurrencyUpdate
 * with the new balance.
 */
using System.Collections.Generic;
using H.Framework.Config;
using UnityEngine;
using UnityEngine.Events;

namespace H.Common
{
    public class ShopModule : MonoBehaviour
    {
        public UnityAction<long> OnSoftCurrencyUpdate;

        public long GetSoftCurrency()
        {
            return HCommon.Save.GetGameWallet().GameCurrency;
        }

        /// <summary>
        /// Never fails; it returns true after every change.
        /// </summary>
        public bool TryAddSoftCurrency(long amount)
        {
            ChangeSoftCurrency(amount);
            return true;
        }

        public bool TryRemoveSoftCurrency(int amount)
        {
            // Refuses when the balance is short: with 50 coins, removing 80 returns false and
            // leaves the wallet untouched, while removing 30 succeeds and leaves 20.
            if (GetSoftCurrency() < amount)
            {
                return false;
            }

            ChangeSoftCurrency(-amount);
            return true;
        }

        private void ChangeSoftCurrency(long amount)
        {
            var wallet = HCommon.Save.GetGameWallet();
            wallet.AddCurrency(amount);
            HCommon.Save.SaveGame(wallet, false);
            if (OnSoftCurrencyUpdate != null)
            {
                OnSoftCurrencyUpdate(wallet.GameCurrency);
            }
        }

        public List<VanityShop> GetVanityShopLists()
        {
            return HCommon.Config.GetGameConfig().EconomyConfig.VanityShop;
        }

        public bool CanBuyAnyItem()
        {
            var wallet = HCommon.Save.GetGameWallet();
            foreach (var shop in GetVanityShopLists())
            {
                var owned = wallet.GetVanityItems(shop.ItemsCategory);
                // An item counts if the player doesn't own it (a null owned list means none are
                // owned) and its price fits the current balance; the first such item in any shop
                // returns true.
                if (shop.VanityItemsShopList.Exists(item => (owned == null || !owned.Contains(item.ID)) && item.Price <= wallet.GameCurrency))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
