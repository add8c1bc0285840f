/*
 * Pooled coin that pops in and, if a ball touches it first, adds one unit of soft currency and
 * flies to the currency display before returning to the pool. Otherwise it shrinks away after
 * lifeTime seconds. Refresh resets state and restarts the appear-and-expire coroutine, so every
 * reuse must call it.
 */
using H.Games.DropDunk.Code.Core;
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace H.Games.DropDunk.Gameplay {
    public class Coin : MonoBehaviour, IPoolObject {

        [SerializeField] private float lifeTime;
        [SerializeField] private Collider2D coinCollider;

        private bool isCollected;
        private Vector3 localScale;

        private void Awake() {
            // Stores the prefab's scale so Refresh can restore it after the shrink tweens.
            localScale = transform.localScale;
        }

        private void OnTriggerEnter2D(Collider2D other) {
            // isCollected keeps repeated triggers from the same or other balls from paying twice.
            if (!isCollected && other.CompareTag(Tag.Ball)) {
                // Completing running tweens first ends the pop-in, so its scale cannot fight the
                // collect animation.
                transform.DOKill(true);
                isCollected = true;
                H.Common.HCommon.Shop.TryAddSoftCurrency(1);
                DropDunkSingleton<Sound>.Instance.PlaySound(SoundType.Collect);
                PlayCollectAnimation();
            }
        }

        private void PlayCollectAnimation() {
            Vector2 currencyPosition = GameMaster.CurrencyPosition;
            
            Sequence sequence = DOTween.Sequence();
            sequence.Append(transform.DOLocalMove(currencyPosition, 0.6f).SetEase(Ease.InSine));
            // The scale pulse runs 7 × 0.2 = 1.4 s, longer than the 0.6 s move, so Destroy runs
            // about 1.4 s after collection.
            sequence.Join(transform.DOScale(0.5f, 0.2f).SetEase(Ease.InSine).SetLoops(7, LoopType.Yoyo));
            sequence.OnComplete(Destroy);
            sequence.Play();
        }

        private void Destroy() {
            DropDunkSingleton<ObjectPool>.Instance.Despawn(gameObject);
        }

        public void Refresh() {
            isCollected = false;
            coinCollider.enabled = true;
            transform.localScale = localScale;
            transform.DOKill(true);
            StartCoroutine(ShowCoin());
        }

        private IEnumerator ShowCoin() {
            // From() grows the coin from 0 up to its restored scale.
            transform.DOScale(0.0f, 0.5f).SetEase(Ease.InBounce).From();

            yield return new WaitForSeconds(lifeTime);

            // The coroutine keeps running after collection; this check makes it leave a collected
            // coin alone.
            if (!isCollected) {
                coinCollider.enabled = false;
                transform.DOScale(0.0f, 0.5f).SetEase(Ease.InBounce).OnComplete(Destroy);
            }
        }
    }
}
