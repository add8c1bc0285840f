/*
 * Keeps the mark visible only while the economy reports that some item can be bought. It checks on
 * Start and again after every customization purchase.
 */
using H.Common;
using H.Framework;
using UnityEngine;

namespace H.Internal.Windows
{
    public class CustomizationAvailableMark : MonoBehaviour
    {
        private void Start()
        {
            ShowWhenAvailable();
        }

        private void ShowWhenAvailable()
        {
            bool isAvailable = HFramework.Economy.CanBuyAnyItem();
            gameObject.SetActive(isAvailable);
        }

        private void Awake()
        {
            // Subscribed in Awake and removed in OnDestroy rather than tied to enable state. The
            // handler therefore still runs after Start hides the object, so a later check can show
            // it again.
            HCommon.Game.OnCustomizationBought += ShowWhenAvailable;
        }
        
        private void OnDestroy()
        {
            HCommon.Game.OnCustomizationBought -= ShowWhenAvailable;
        }
    }
}
