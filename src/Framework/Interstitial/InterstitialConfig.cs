/*
 * Config asset of four integers for the currency ad: its reward value, an explosions count and a
 * minimum and maximum of coins per explosion.
 */
using H.Framework.Config;
using UnityEngine;

namespace H.Framework.Interstitial
{
    [CreateAssetMenu(fileName = "InterstitialConfig.asset", menuName = "Dorrania/Config/Interstitial Config")]
    public class InterstitialConfig : AbstractConfig
    {
        /// <summary>
        /// Added to the soft currency by CurrencyAdButton when a currency ad finishes.
        /// </summary>
        [SerializeField] private int currencyAdValue;
        [SerializeField] private int currencyAdExplosionsCount;
        [SerializeField] private int currencyAdMinCoinsPerExplosion;
        [SerializeField] private int currencyAdMaxCoinsPerExplosion;

        public int CurrencyAdValue => currencyAdValue;
        public int CurrencyAdExplosionsCount => currencyAdExplosionsCount;
        public int CurrencyAdMinCoinsPerExplosion => currencyAdMinCoinsPerExplosion;
        public int CurrencyAdMaxCoinsPerExplosion => currencyAdMaxCoinsPerExplosion;
    }
}
