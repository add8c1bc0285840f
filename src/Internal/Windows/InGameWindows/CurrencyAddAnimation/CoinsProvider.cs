/*
 * Pools the coin icons for the reward animation. SpawnCoins adds inactive instances, GetCoins
 * hands out those currently inactive, and AllDisabled reports when none is active. Coins switch
 * themselves on and off while flying, so the pool tracks state only through activeInHierarchy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace H.Internal.Windows.InGameWindows.CurrencyAddAnimation
{
    public class CoinsProvider : MonoBehaviour
    {
        [SerializeField] 
        private CurrencyAnimationIcon currencyAnimationIconPrefab;
        private const int maxCoins = 100;
        private List<CurrencyAnimationIcon> coins=new List<CurrencyAnimationIcon>();

        public void SpawnCoins(int count)
        {
            // For example, a request of 150 gives 100 coins, and 0 gives 1. Each call adds to the
            // list, so repeated calls grow the pool.
            var coinsToSpawn = Mathf.Clamp(count, 1, maxCoins);
            for (int i = 0; i < coinsToSpawn; i++)
            {
                var coin = CreateCoin();
                coins.Add(coin);
                coin.gameObject.SetActive(false);
            }
        }

        private CurrencyAnimationIcon CreateCoin()
        {
            var coin = Instantiate(currencyAnimationIconPrefab);
            
            // World position is kept on reparenting, then scale is reset to one so the parent's
            // scale does not resize the coin.
            coin.transform.SetParent(transform,true);
            coin.transform.localScale=Vector3.one;
            return coin;
        }

        /// <summary>
        /// Returns at most amount coins and fewer when too few are inactive.
        /// </summary>
        public List<CurrencyAnimationIcon> GetCoins(int amount)
        {
            var disabledCoins = coins.Where(x => !x.gameObject.activeInHierarchy).ToList();

            if (disabledCoins.Count > amount) return disabledCoins.Take(amount).ToList();

            return disabledCoins;
        }

        public bool AllDisabled()
        {
            // An empty pool also reports true.
            return coins.All(x => !x.gameObject.activeInHierarchy);
        }
    }
}
