/*
 * One vanity shop item in the customization window. Setup binds the category and item; Refresh
 * shows the price only while the wallet lacks the item, and shows the selected mark from the game
 * save's selected items. OnClick first buys an unowned item with soft currency, records the
 * ownership and uploads it, then raises the windows module's click event and refreshes the parent
 * window.
 */
using System.Collections.Generic;
using H.Common;
using H.Framework.Config;
using H.Games.DropDunk.Code.Core;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
    public class CustomizationItemButton : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private Text priceText;
        [SerializeField] private GameObject selectedMark;

        private string category;
        private VanityShopItem item;

        public void Setup(string itemsCategory, VanityShopItem shopItem)
        {
            category = itemsCategory;
            item = shopItem;
            // Example: category "A" and id "1" name the object "A/1".
            name = category + "/" + item.ID;
            icon.sprite = item.Icon;
        }

        public void Refresh()
        {
            // An owned item shows an empty price.
            priceText.text = IsOwned() ? string.Empty : item.Price.ToString();

            List<string> selected;
            var selectedItems = HCommon.Save.GetLocalGameSave<GameSaveData>().GetSelectedVanityItems();
            selectedMark.SetActive(selectedItems.TryGetValue(category, out selected) && selected.Contains(item.ID));
        }

        [UsedImplicitly]
        public void OnClick()
        {
            if (!IsOwned())
            {
                // Stops when the price cannot be paid: no event fires and nothing is refreshed.
                if (!GamestateController.Instance.TryConsumeSoftCurrency(item.Price))
                {
                    return;
                }

                var wallet = HCommon.Save.GetGameWallet();
                wallet.AddVanityItem(category, item.ID);
                // false, so the wallet is written and uploaded at once.
                HCommon.Save.SaveGame(wallet, false);
                if (HCommon.Game.OnCustomizationBought != null)
                {
                    HCommon.Game.OnCustomizationBought();
                }
            }

            if (HCommon.Windows.OnVanityItemButtonClick != null)
            {
                HCommon.Windows.OnVanityItemButtonClick(category, item.ID);
            }

            // Needs a WindowCustomization above this button in the hierarchy.
            GetComponentInParent<WindowCustomization>().Refresh();
        }

        private bool IsOwned()
        {
            // A category with nothing owned gives null, which counts as not owned.
            var owned = HCommon.Save.GetGameWallet().GetVanityItems(category);
            return owned != null && owned.Contains(item.ID);
        }
    }
}
