/*
 * Shows the player's soft currency beside its configured icon, updating the number whenever the
 * shop reports a change while the object is enabled.
 */
using H.Common;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
    public class CurrencyCounter : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private Text field;

        private void Start()
        {
            var config = HCommon.Config.GetGameConfig();
            icon.sprite = config.EconomyConfig.SoftCurrencyIcon;
        }

        private void OnEnable()
        {
            // Writes the current value first, since the event only reports later changes.
            UpdateCurrencyCounter(HCommon.Shop.GetSoftCurrency());
            HCommon.Shop.OnSoftCurrencyUpdate += UpdateCurrencyCounter;
        }

        private void UpdateCurrencyCounter(long currencyValue)
        {
            // The "0" format prints a whole number with no decimals or group separators.
            field.text = currencyValue.ToString("0");
        }

        private void OnDisable()
        {
            // Each enable adds one subscription; it is removed here except while the game is
            // quitting.
            if (!GameController.IsQuitting)
            {
                HCommon.Shop.OnSoftCurrencyUpdate -= UpdateCurrencyCounter;
            }
        }
    }
}
