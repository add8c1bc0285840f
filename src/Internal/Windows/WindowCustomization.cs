/*
 * Fills the customization window with one button per vanity item across every shop list the
 * economy returns, each set up with its shop's category. Showing the window and claiming a gift
 * both refresh every button, and when a received item's sequence ends, that item's button is
 * clicked.
 */
using System.Collections.Generic;
using H.Framework;
using H.Internal.RetentionBonus;
using UnityEngine;

namespace H.Internal.Windows
{
    public class WindowCustomization : WindowFade
    {
        [SerializeField] private CustomizationItemButton itemButtonPrefab;
        [SerializeField] private Transform itemsParent;
        [SerializeField] private GiftButtonController giftButton;

        private readonly List<CustomizationItemButton> itemButtons = new List<CustomizationItemButton>();

        protected override void OnShow()
        {
            base.OnShow();
            foreach (var shop in HFramework.Economy.GetVanityShopLists())
            {
                foreach (var item in shop.VanityItemsShopList)
                {
                    var button = Instantiate(itemButtonPrefab, itemsParent);
                    button.Setup(shop.ItemsCategory, item);
                    itemButtons.Add(button);
                }
            }

            giftButton.OnClaimGift += itemID => Refresh();
            // The button is picked by its GameObject name ending in "/" plus the item id, so this
            // click only lands if the buttons are named to that pattern.
            giftButton.OnItemReciviedEnd += itemID => itemButtons.Find(button => button.name.EndsWith("/" + itemID)).OnClick();
            Refresh();
        }

        public void Refresh()
        {
            itemButtons.ForEach(button => button.Refresh());
        }
    }
}
