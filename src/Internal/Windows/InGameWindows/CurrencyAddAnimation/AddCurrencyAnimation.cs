/*
 * Plays a currency reward overlay. OnAddCurrency is the entry point: it fades in a background,
 * pops a "+amount" label in the center, then fires a series of explosions that each release pooled
 * coins toward the top counter. Coins call back OnCoinStart when they launch and OnCoinEndPath
 * when they arrive. The arrival callback raises the counter by coinValue, and once the pool
 * reports every coin inactive, FinishAnimation fades out and runs the caller's callback. The
 * fields value, coinValue and amount are shared between the coroutine and these callbacks and are
 * reset on every OnAddCurrency call.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using H.Common;
using H.Framework;
using H.Framework.Interstitial;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace H.Internal.Windows.InGameWindows.CurrencyAddAnimation
{
    public class AddCurrencyAnimation : MonoBehaviour
    {
        [SerializeField] 
        private CanvasGroup rotators;
        
        [Header("top")]
        [SerializeField]
        private Text topCurrencyText;
        
        [SerializeField] 
        private Image topCurrencyImage;

        [Header("center")]
        [SerializeField]
        private Text centerCurrencyText;

        [SerializeField] 
        private Image centerCurrencyImage;
        
        [Space(10)]
        [SerializeField] 
        private CanvasGroup middleGroup;
        
        [SerializeField] 
        private CanvasGroup bgGroup;
        
        [SerializeField] 
        private ExplodeAnimation explodeAnimation;
        
        [SerializeField] private CurrencyFlash flash;
        
        [SerializeField] private CoinsProvider coinsProvider;
        
        [Header("Create with context menu")]
        [SerializeField] 
        private CurrencyAnimationParameters parameters;

        /// <summary>
        /// Share of the added currency each arriving coin adds to the counter, set once the total
        /// coin count is known.
        /// </summary>
        private float coinValue;
        /// <summary>
        /// Running counter total, kept as a float so fractional per-coin shares accumulate.
        /// </summary>
        private float value;
        /// <summary>
        /// Total coins planned across all explosions; OnCoinStart also divides by it.
        /// </summary>
        private int amount;
        /// <summary>
        /// Explosion clones, indexed by explosion order; Explode looks them up by that index.
        /// </summary>
        private List<ExplodeAnimation> explodeAnimations = new List<ExplodeAnimation>();
        /// <summary>
        /// Exact final total, written at finish so rounding in the float counter never shows in the
        /// last value.
        /// </summary>
        private long endValue;
        private Tweener topCoinTween;

        /// <summary>
        /// Upper bound for the configured explosion count.
        /// </summary>
        private int maxExplosions = 10;
        private UnityAction onCompleteAction;

        public CurrencyAnimationParameters Parameters => parameters;

        /// <summary>
        /// Re-read from config on every access and clamped, e.g. a configured 25 gives 10 and 0
        /// gives 1.
        /// </summary>
        private int ExplosionsCount => Mathf.Clamp(Config.CurrencyAdExplosionsCount, 1, maxExplosions);
        
        private InterstitialConfig Config => HFramework.Config.GetConfig<InterstitialConfig>();

        [ContextMenu("Create Parameters")]
        private void CreateParameters()
        {
            parameters = CurrencyAnimationParameters.Create();
        }
        
        /// <summary>
        /// Time scale is forced to 1 first because WaitForSeconds and the DOTween tweens here run
        /// on scaled time and would stall while the game is paused. The coin pool is sized for the
        /// maximum coins per explosion times the explosion count, e.g. 8 × 5 = 40.
        /// </summary>
        public void OnAddCurrency(AnimParams animParams)
        {
            Time.timeScale = 1f;
            topCurrencyImage.sprite = animParams.currencyIcon;
            centerCurrencyImage.sprite = animParams.currencyIcon;
            onCompleteAction = animParams.onCompleteAction;
            bgGroup.alpha = 0;
            rotators.alpha = 0;
            value = animParams.beforeAddCurrency;
            endValue = animParams.beforeAddCurrency + animParams.toAddCurrency;
            amount = 0;
            gameObject.SetActive(true);

            if (animParams.font != null)
            {
                centerCurrencyText.font = animParams.font;
                topCurrencyText.font = animParams.font;
            }

            centerCurrencyText.text = $"+{animParams.toAddCurrency}";
            topCurrencyText.text = animParams.beforeAddCurrency.ToString();
            
            coinsProvider.SpawnCoins(Config.CurrencyAdMaxCoinsPerExplosion*ExplosionsCount);
            
            SpawnExplosions();
            StartCoroutine(CoinsEnumerator(animParams.currencyIcon, animParams.toAddCurrency));
        }

        private void SpawnExplosions()
        {
            for (int i = 0; i < ExplosionsCount; i++)
            {
                var clone = Instantiate(explodeAnimation);
                clone.transform.SetParent(transform);
                explodeAnimations.Add(clone);
            }
        }

        /// <summary>
        /// Runs the stages one after another: background fade, center text, then explosions spaced
        /// by explosionInterval.
        /// </summary>
        private IEnumerator CoinsEnumerator(Sprite currencyIcon, int toAddCurrency)
        {
            bgGroup.DOFade(1, parameters.fadeInTime);
            yield return new WaitForSeconds(parameters.fadeInTime);

            rotators.DOFade(1, parameters.center.rotatorsFadeInTime);
            PlaySFX(parameters.coinAwardClip);
            
            yield return AnimateCenterText();
            
            
            var explosionCoins = new int[ExplosionsCount];
            for (int i = 0; i < ExplosionsCount; i++)
            {
                // The int overload of Random.Range excludes its upper bound, so min 3 and max 8
                // gives 3 to 7 coins per explosion.
                var coinsToSpawn = Random.Range(Config.CurrencyAdMinCoinsPerExplosion, Config.CurrencyAdMaxCoinsPerExplosion);
                explosionCoins[i] =coinsToSpawn;
                amount += coinsToSpawn;
            }
            
            // For example, 100 added over 40 coins gives 2.5 per coin. A zero coin total gives an
            // infinite or NaN share under float division.
            coinValue = (float)toAddCurrency / amount;
            
            for (int i = 0; i < ExplosionsCount; i++)
            {
                yield return MakeExplosion(currencyIcon, i, explosionCoins[i]);
            }
        }

        /// <summary>
        /// GetCoins hands back only inactive coins, so an explosion can release fewer than
        /// coinsCount if the pool is short.
        /// </summary>
        private IEnumerator MakeExplosion(Sprite currencyIcon, int explosionIndex, int coinsCount)
        {
            var randPosition = RandExplosionPosition(parameters);
            Explode(randPosition, explosionIndex);

            var coins = coinsProvider.GetCoins(coinsCount);
                
            foreach (var coin in coins)
            {
                coin.Init
                (
                    this,
                    currencyIcon: currencyIcon,
                    spawnPosition: randPosition,
                    endPosition: topCurrencyImage.transform.position
                );
            }

            yield return new WaitForSeconds(parameters.explosion.explosionInterval);
        }

        /// <summary>
        /// Maps the percent ranges onto screen pixels. For example, positionPercentX (0.2, 0.8) on
        /// a 1080 px width gives x between 216 and 864.
        /// </summary>
        private Vector2 RandExplosionPosition(CurrencyAnimationParameters parameters)
        {
            var explosion = parameters.explosion;
            return new Vector2(
                Random.Range(Mathf.Lerp(0, Screen.width, explosion.positionPercentX.x),
                    Mathf.Lerp(0, Screen.width, explosion.positionPercentX.y)),
                Random.Range(Mathf.Lerp(0, Screen.height, explosion.positionPercentY.x),
                    Mathf.Lerp(0, Screen.height, explosion.positionPercentY.y)));
        }

        /// <summary>
        /// The label shrinks from startScale to 1 over showTime, and the rotators fade out when
        /// that scale tween ends. The wait is showTime plus afterShowDelay, e.g. 0.5 + 1 = 1.5 s.
        /// </summary>
        private IEnumerator AnimateCenterText()
        {
            middleGroup.DOFade(1, parameters.center.text.showTime);

            var centerTextTransform = centerCurrencyText.transform;

            centerTextTransform.localScale = Vector3.one * parameters.center.text.startScale;
            centerTextTransform.DOScale(Vector3.one, parameters.center.text.showTime)
                .SetEase(parameters.center.text.ease).OnComplete(() =>
                {
                    rotators.DOFade(0, parameters.center.rotatorsFadeOutTime);
                });

            var waitTime = parameters.center.text.showTime + parameters.center.text.afterShowDelay;
            yield return new WaitForSeconds(waitTime);
        }
        
        /// <summary>
        /// The index must be below the number of clones created by SpawnExplosions.
        /// </summary>
        private void Explode(Vector3 position, int index)
        {
            var explode = explodeAnimations[index];
            explode.Explode(position, parameters);
            PlaySFX(parameters.explodeCoinsClip);
        }

        /// <summary>
        /// Each launched coin shrinks the center icon by 1/amount. Starting from a scale of one, 40
        /// coins take 0.025 each, so after the 40th launch the icon reaches zero. Unity's Vector3
        /// equality is approximate, so float drift still matches. At that point the label scales up
        /// and the middle group fades out. If fewer coins launch than amount, this branch is not
        /// reached.
        /// </summary>
        public void OnCoinStart()
        {
            centerCurrencyImage.transform.localScale -= Vector3.one / amount;

            if (centerCurrencyImage.transform.localScale == Vector3.zero)
            {
                centerCurrencyText.rectTransform.DOScale(5, 1);
                middleGroup.DOFade(0, 1);
            }
        }

        /// <summary>
        /// The counter shows the running total rounded to whole numbers. The shake tween is created
        /// only on the first arrival, because later hits see a non-null topCoinTween.
        /// </summary>
        public void OnCoinEndPath()
        {
            value += coinValue;
            topCurrencyText.text = $"{value:0}";
            flash.OnCoinHit();
            PlaySFX(parameters.coinCollectClip);
            if (topCoinTween == null)
            {
                topCoinTween = topCurrencyImage.rectTransform.DOShakeScale(5, 1, 10, 90, true);
            }

            // The check is made on every arrival; the finish starts once no pooled coin is active.
            if (coinsProvider.AllDisabled())
            {
                StartCoroutine(FinishAnimation());
            }
        }

        /// <summary>
        /// Completing the shake first restores the icon's scale before the fade. The callback runs
        /// only after the fade wait and after the object is deactivated.
        /// </summary>
        IEnumerator FinishAnimation()
        {
            topCurrencyText.text = endValue.ToString();
            
            if (topCoinTween != null)
            {
                topCoinTween.Complete(true);
            }

            bgGroup.DOFade(0, parameters.fadeOutTime);

            yield return new WaitForSeconds(parameters.fadeOutTime);
            gameObject.SetActive(false);
            if (onCompleteAction != null)
            {
                onCompleteAction.Invoke();
            }
        }

        private void PlaySFX(AudioClip clip)
        {
            HCommon.Audio.PlaySFX(clip);
        }
    }
}
