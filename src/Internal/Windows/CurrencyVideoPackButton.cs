/*
 * Component holding a currency video pack button's image, hard currency icon, name and value
 * fields, with an OnClick entry point for the button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
    public class CurrencyVideoPackButton : MonoBehaviour
    {
        [SerializeField]
        private Image imageField;

        [SerializeField]
        private Image hardCurrencyIcon;

        [SerializeField]
        private Text nameField;

        [SerializeField]
        private Text valueField;

        public void OnClick()
        {
        }
    }
}
