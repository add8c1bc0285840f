using UnityEngine;
using UnityEngine.Events;

namespace H.Internal.Windows.InGameWindows.CurrencyAddAnimation
{
    /// <summary>
    /// Структура для передачи параметров анимации начисления валюты.
    /// </summary>
    public struct AnimParams
    {
        /// <summary>
        /// Иконка добавляемой валюты.
        /// </summary>
        public Sprite currencyIcon;
            
        /// <summary>
        /// Сколько валюты было до окончания игры.
        /// </summary>
        public long beforeAddCurrency;
            
        /// <summary>
        /// Сколько валюты нужно добавить.
        /// </summary>
        public int toAddCurrency;
            
        /// <summary>
        /// Действие после окончания анимации.
        /// </summary>
        public UnityAction onCompleteAction;
        
        /// <summary>
        /// Шрифт.
        /// </summary>
        public Font font;

        public AnimParams(Sprite icon, long currencyBeforeAdd, int currencyToAdd, Font fontToUse, UnityAction onComplete)
        {
            currencyIcon = icon;
            beforeAddCurrency = currencyBeforeAdd;
            toAddCurrency = currencyToAdd;
            onCompleteAction = onComplete;
            font = fontToUse;
        }
        
        public AnimParams(Sprite icon, long currencyBeforeAdd, int currencyToAdd, UnityAction onComplete)
        {
            currencyIcon = icon;
            beforeAddCurrency = currencyBeforeAdd;
            toAddCurrency = currencyToAdd;
            onCompleteAction = onComplete;
            font = null;
        }
        
        public AnimParams(Sprite icon, long currencyBeforeAdd, int currencyToAdd)
        {
            currencyIcon = icon;
            beforeAddCurrency = currencyBeforeAdd;
            toAddCurrency = currencyToAdd;
            onCompleteAction = null;
            font = null;
        }
    }
}
