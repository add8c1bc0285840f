/*
 * Drives the retention gift button from the retention bonus service. Start reads the time left to
 * the next gift and shows the next reward's icon, timer text and any cash amount. A gift that is
 * already due switches the animator to its enabled state at once; otherwise the button polls once
 * a second until the gift is due. A click hides the gameplay interface, plays a cash or item
 * receive animation, claims the gift and raises OnClaimGift with the claimed value, and the item
 * animation later raises OnItemReciviedEnd with that same value. A new countdown from the service
 * clears the animator's enabled flag again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using H.Common;
using H.Framework;
using H.Framework.Config;
using H.Framework.RetentionBonus;
using H.Framework.Utils;
using H.Internal.Windows.InGameWindows.CurrencyAddAnimation;
using H.Internal.Windows.RetentionBonus;
using JetBrains.Annotations;
namespace H.Internal.RetentionBonus
{
    public class GiftButtonController : MonoBehaviour
    {
        /// <summary>
        /// Captions written into infoText and timerText by SetupRewardText.
        /// </summary>
        private const string GIFT_READY = "YOUR GIFT IS READY!";
        private const string GIFT_PENDING = "NEXT FREE GIFT";
        private const string CLAIM_USE = "CLAIM AND USE!";

        /// <summary>
        /// Animator parameter names; they must match the parameters in giftbuttonAnimator's
        /// controller, or the SetBool and SetTrigger calls have no effect.
        /// </summary>
        private const string BOOL_IS_ENABLED = "isGiftEnabled";
        private const string TRIGGER_FORCE_ENABLE = "forceEnabled";

        [Header("Colors")]
        [SerializeField]
        private Color readyColor;
        [SerializeField]
        private Color pendingColor;

        [Header("Button properties")]
        [SerializeField]
        private Animator giftbuttonAnimator;
        [SerializeField]
        private Image giftImage;
        [SerializeField]
        private Text infoText;
        [SerializeField]
        private Text timerText;
        [SerializeField]
        private Text cashBonusText;
        [SerializeField]
        private Image buttonImage;

        [SerializeField]
        private GameObject cashBonusContainer;
        [SerializeField]
        private AddCurrencyAnimation addCurrencyAnim;
        [SerializeField]
        private ItemRecieveAnimation itemRecieveAnim;

        /// <summary>
        /// Raised right after ClaimGift with the value it returned; the null checks below allow
        /// there to be no subscribers.
        /// </summary>
        public UnityAction<string> OnClaimGift;
        public UnityAction<string> OnItemReciviedEnd;

        /// <summary>
        /// Value returned by the last ClaimGift, kept so that OnGiftRecievedAnimEnd can pass it on
        /// after the item animation ends.
        /// </summary>
        private string recentlyClaimedItem;

        private void Awake()
        {
            // Deactivating the object here stops Start from running, so no timer or view setup
            // happens. The subscription below is still made, and OnDestroy removes it.
            if (!HCommon.RetentionBonus.IsRetentionEnabled())
            {
                gameObject.SetActive(false);
            }

            HCommon.RetentionBonus.OnNewCountdownStart += OnNewCountdownStart;
        }

        private void Start()
        {
            // A time left of zero or less means the gift can be claimed now. For example, 0 takes
            // the ready branch and 1 starts polling.
            var isReady = HCommon.RetentionBonus.GetTimeLeftToGift() <= 0;
            SetupGiftButtonView(isReady);

            if (isReady)
            {
                // The trigger and the bool together put the animator into its enabled state at
                // once, instead of waiting for UpdateTimer to set the bool.
                giftbuttonAnimator.SetTrigger(TRIGGER_FORCE_ENABLE);
                giftbuttonAnimator.SetBool(BOOL_IS_ENABLED, true);
                SetupRewardText(true);
                return;
            }

            // The pending path colours the button as pending and leaves UpdateTimer to refresh the
            // countdown text each second.
            buttonImage.color = pendingColor;
            StartCoroutine(UpdateTimer());
        }

        /// <summary>
        /// The ready state sets the ready caption, the ready colour and the claim text in
        /// timerText. The pending state only changes the caption and colour and leaves timerText to
        /// SetTimer.
        /// </summary>
        private void SetupRewardText(bool isGiftReady)
        {
            infoText.text = isGiftReady ? GIFT_READY : GIFT_PENDING;
            buttonImage.color = isGiftReady ? readyColor : pendingColor;

            if (!isGiftReady)
            {
                return;
            }

            timerText.text = CLAIM_USE;
        }

        /// <summary>
        /// Polls in real time, so the countdown keeps running while Time.timeScale is 0. SetTimer
        /// skips the zero case, so timerText keeps the last positive countdown until
        /// SetupRewardText(true) replaces it; the loop itself only sets the enabled bool.
        /// </summary>
        private IEnumerator UpdateTimer()
        {
            while (HCommon.RetentionBonus.GetTimeLeftToGift() > 0)
            {
                yield return new WaitForSecondsRealtime(1f);
                SetTimer();
            }

            giftbuttonAnimator.SetBool(BOOL_IS_ENABLED, true);
        }

        /// <summary>
        /// Refreshes the icon, the timer text and the cash label from the current state of the
        /// retention service.
        /// </summary>
        private void SetupGiftButtonView(bool isReady)
        {
            SetupGiftIcon();
            SetTimer();
            SetCashBonusIfAble();
        }

        private void SetCashBonusIfAble()
        {
            // The next bonus counts as cash only when its ID equals the literal "cashID". OnClick
            // uses the same test, so the two checks must stay in step.
            var isCash = HCommon.RetentionBonus.GetNextBonusID() == "cashID";
            if (isCash)
            {
                cashBonusContainer.SetActive(true);
                cashBonusText.text = string.Format("+ {0}", HCommon.RetentionBonus.GetCashBonusValue());
                cashBonusText.color = Color.white;
            }
            else
            {
                cashBonusContainer.SetActive(false);
            }
        }

        private void SetTimer()
        {
            // Skips the update at zero or below, so the claim text set by SetupRewardText is not
            // overwritten.
            if (HCommon.RetentionBonus.GetTimeLeftToGift() <= 0)
            {
                return;
            }

            timerText.text = HCommon.RetentionBonus.GetTimeLeftString();
        }

        private void SetupGiftIcon()
        {
            var vanityShopLists = HFramework.Economy.GetVanityShopLists();
            giftImage.sprite = GetSpriteForID(HCommon.RetentionBonus.GetNextBonusItem(), vanityShopLists);
        }

        /// <summary>
        /// Resolves the icon for a gift. A gift that is not a RetentionBonusItem, a category with
        /// no shop, or an ID missing from that shop all fall back to the soft currency icon from
        /// GameEconomyConfig. Otherwise the first vanity item with a matching ID supplies the icon.
        /// </summary>
        private static Sprite GetSpriteForID(RetentionBonusItemBase nextGift, List<VanityShop> vanityShopLists)
        {
            var iconSprite = HFramework.Config.GetConfig<GameEconomyConfig>().SoftCurrencyIcon;

            var itemGift = nextGift as RetentionBonusItem;
            var isItem = itemGift != null;
            if (!isItem)
            {
                return iconSprite;
            }

            // List.Find returns null when no shop has the item's category.
            var shop = vanityShopLists.Find(x => x.ItemsCategory == itemGift.itemCategory);
            if (shop == null)
            {
                return iconSprite;
            }

            foreach (var vanityItem in shop.VanityItemsShopList )
            {
                if (vanityItem.ID == itemGift.itemID)
                {
                    return vanityItem.Icon;
                }
            }

            return iconSprite;
        }

        private void OnNewCountdownStart()
        {
            // A new countdown clears the enabled flag so that the animator leaves its ready state.
            giftbuttonAnimator.SetBool(BOOL_IS_ENABLED, false);
        }

        [UsedImplicitly]
        public void TriggerDisableButton()
        {
            // Restarts the once-a-second polling for the new countdown, then shows the pending
            // captions and refreshes the view for the next gift.
            StartCoroutine(UpdateTimer());
            SetupRewardText(false);
            SetupGiftButtonView(false);
        }

        [UsedImplicitly]
        public void TriggerEnableButton()
        {
            SetupRewardText(true);
            SetupGiftButtonView(true);
        }

        [UsedImplicitly]
        public void OnClick()
        {
            // Both branches hide the gameplay interface and spawn the animation under the parent
            // of the customization window. The cash animation shows the interface again through
            // its callback; the item animation does so through OnGiftRecievedAnimEnd. All
            // animation values are read before ClaimGift, so they describe the gift being claimed.
            var isCash = HCommon.RetentionBonus.GetNextBonusID() == "cashID";
            if (isCash)
            {
                Singleton<GameplayInterfaceController>.GetInstance().Hide();
                var cashAnim = Instantiate(addCurrencyAnim);
                cashAnim.transform.SetParent(HFramework.Windows.GetWindow<Windows.WindowCustomization>().transform.parent, false);
                // AnimParams receives the soft currency icon, the current wallet amount, the bonus
                // amount, the font and Show as the completion callback.
                cashAnim.OnAddCurrency(new AnimParams(
                    HCommon.Config.GetGameConfig().EconomyConfig.SoftCurrencyIcon,
                    HCommon.Save.GetGameWallet().GameCurrency,
                    HCommon.RetentionBonus.GetCashBonusValue(),
                    HCommon.Config.GetGameConfig().Font,
                    Singleton<GameplayInterfaceController>.GetInstance().Show)
                );
            }
            else
            {
                Singleton<GameplayInterfaceController>.GetInstance().Hide();
                var itemAnim = Instantiate(itemRecieveAnim);
                itemAnim.transform.SetParent(HFramework.Windows.GetWindow<Windows.WindowCustomization>().transform.parent, false);
                // The sprite is looked up in the game config's VanityShop list, not in the Economy
                // lists that SetupGiftIcon uses.
                itemAnim.StartAnimation(
                    GetSpriteForID(HCommon.RetentionBonus.GetNextBonusItem(), HCommon.Config.GetGameConfig().EconomyConfig.VanityShop),
                    OnGiftRecievedAnimEnd);
            }

            // The claim happens as soon as the animation starts, not when it ends. Its return
            // value is stored for OnItemReciviedEnd.
            recentlyClaimedItem = HCommon.RetentionBonus.ClaimGift();
            if (OnClaimGift != null)
            {
                OnClaimGift(recentlyClaimedItem);
            }
        }

        private void OnGiftRecievedAnimEnd()
        {
            // On item animation completion, restores the gameplay interface and reports the item
            // claimed by the last OnClick.
            Singleton<GameplayInterfaceController>.GetInstance().Show();
            if (OnItemReciviedEnd != null)
            {
                OnItemReciviedEnd(recentlyClaimedItem);
            }
        }

        private void OnDestroy()
        {
            if (GameController.IsQuitting)
            {
                return;
            }

            // Balances the subscription made in Awake; the removal is skipped while the game is
            // quitting.
            HCommon.RetentionBonus.OnNewCountdownStart -= OnNewCountdownStart;
        }
    }
}
