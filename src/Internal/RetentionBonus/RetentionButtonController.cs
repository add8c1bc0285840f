/*
 * Switches the customization button between its normal brush look and a gift look as the retention
 * countdown runs. When retention is off, Awake removes this component; otherwise it shows the
 * timer and subscribes to countdown restarts. BeginTimerCountdown fires the swap trigger at once
 * if the gift is due, or writes the remaining time each second and fires the trigger when it runs
 * out. SwapButton, marked as used implicitly, reads the service again to choose the icons, timer
 * visibility and button colour.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using H.Common;
using JetBrains.Annotations;
namespace H.Internal.RetentionBonus
{
    public class RetentionButtonController : MonoBehaviour
    {
        private const string TRIGGER_SWAP_BUTTONS = "swapButton";

        [SerializeField]
        private GameObject retentionTimer;

        [SerializeField]
        private GameObject customizationButton;

        [SerializeField]
        private GameObject brushIcon;

        [SerializeField]
        private Animator buttonAnimator;

        [SerializeField]
        private GameObject gitfIcon;

        /// <summary>
        /// Only BeginTimerCountdown writes this field; the coroutine reads its own value from the
        /// service.
        /// </summary>
        private int timeLeftToGift;
        private Text retentionText;

        [UsedImplicitly]
        public void SwapButton()
        {
            // The icons, timer and colour all follow the service's current time left rather than
            // the animator state, so repeated calls give the same result.
            var isGiftReady = HCommon.RetentionBonus.GetTimeLeftToGift() <= 0;

            brushIcon.SetActive(!isGiftReady);
            gitfIcon.SetActive(isGiftReady);
            retentionTimer.SetActive(!isGiftReady);

            customizationButton.GetComponent<Image>().color = isGiftReady
                ? HCommon.Config.GetGameConfig().RetentionBonusColor
                : HCommon.Config.GetGameConfig().BaseColor;
        }

        private void Awake()
        {
            var isRetentionEnabled = HCommon.RetentionBonus.IsRetentionEnabled();
            if (!isRetentionEnabled)
            {
                // Destroy(this) removes only this component, not its GameObject. Start repeats the
                // enabled check and returns early.
                DestroyRetentionBonus();
                return;
            }

            retentionTimer.SetActive(true);
            // Caches the first Text under the timer object; UpdateTimer writes into it.
            retentionText = retentionTimer.GetComponentInChildren<Text>();
            HCommon.RetentionBonus.OnNewCountdownStart += OnNewCountdown;
        }

        private void OnNewCountdown()
        {
            // A new countdown fires the swap trigger to change the button's look, then starts
            // counting again.
            buttonAnimator.SetTrigger(TRIGGER_SWAP_BUTTONS);
            BeginTimerCountdown();
        }

        private void Start()
        {
            var isRetentionEnabled = HCommon.RetentionBonus.IsRetentionEnabled();

            if (!isRetentionEnabled)
            {
                return;
            }

            BeginTimerCountdown();
        }

        private void BeginTimerCountdown()
        {
            timeLeftToGift = HCommon.RetentionBonus.GetTimeLeftToGift();

            var isTimerOut = timeLeftToGift <= 0;
            if (isTimerOut)
            {
                ActivateRetentionGift(true);
                return;
            }

            // Writes the remaining time at once, so the text is correct before the first
            // one-second wait.
            UpdateTimer(timeLeftToGift);
            StartCoroutine(StartRetentionCountdown());
        }

        private IEnumerator StartRetentionCountdown()
        {
            // Each second the time is read again from the service rather than counted down
            // locally, so the shown value follows the service.
            var timer = HCommon.RetentionBonus.GetTimeLeftToGift();
            while (timer > 0)
            {
                yield return new WaitForSecondsRealtime(1.0f);
                timer = HCommon.RetentionBonus.GetTimeLeftToGift();
                UpdateTimer(timer);
            }

            ActivateRetentionGift(true);
        }

        /// <summary>
        /// Fires the trigger only when withAnim is true; both callers pass true.
        /// </summary>
        private void ActivateRetentionGift(bool withAnim = false)
        {
            if (withAnim)
            {
                buttonAnimator.SetTrigger(TRIGGER_SWAP_BUTTONS);
            }
        }

        private void UpdateTimer(int time)
        {
            // TimeSpan.ToString gives hh:mm:ss, so 3725 seconds shows as 01:02:05. String.Format
            // without arguments passes that text through unchanged.
            retentionText.text = string.Format(System.TimeSpan.FromSeconds(time).ToString());
        }

        private void DestroyRetentionBonus()
        {
            Destroy(this);
        }

        private void OnDestroy()
        {
            if (GameController.IsQuitting)
            {
                return;
            }

            HCommon.RetentionBonus.OnNewCountdownStart -= OnNewCountdown;
        }
    }
}
