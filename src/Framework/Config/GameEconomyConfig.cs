/*
 * Editor-created config asset for the game's economy: a login currency bonus, the soft currency
 * icon, and a vanity shop made of categories that each list items with an id, a price and an icon.
 * All fields are serialized privately and exposed through getters, and the list getters return the
 * stored lists themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace H.Framework.Config
{
    [CreateAssetMenu(fileName = "GameEconomyConfig.asset", menuName = "Dorrania/Config/Game Economy Config")]
    public class GameEconomyConfig : AbstractConfig
    {
        [SerializeField] private int facebookLoginCurrencyBonus;
        [SerializeField] private Sprite softCurrencyIcon;
        [SerializeField] private List<VanityShop> vanityShop = new List<VanityShop>();

        public int FacebookLoginCurrencyBonus => facebookLoginCurrencyBonus;
        public Sprite SoftCurrencyIcon => softCurrencyIcon;
        public List<VanityShop> VanityShop => vanityShop;
    }

    [Serializable]
    public class VanityShop
    {
        [SerializeField] private string itemsCategory;
        [SerializeField] private List<VanityShopItem> vanityItemsShopList = new List<VanityShopItem>();

        public string ItemsCategory => itemsCategory;
        public List<VanityShopItem> VanityItemsShopList => vanityItemsShopList;
    }

    [Serializable]
    public class VanityShopItem
    {
        [SerializeField] private string id;
        /// <summary>
        /// A price of 0 makes the item owned from the start of a new wallet, through
        /// SaveModule.GetGameWallet.
        /// </summary>
        [SerializeField] private int price;
        [SerializeField] private Sprite icon;

        public string ID => id;
        public int Price => price;
        public Sprite Icon => icon;
    }
}
