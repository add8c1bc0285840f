/*
 * Moves one coin from an explosion point to the top counter in two curved legs. The first leg
 * scatters the coin to a random point near the spawn, and the second flies it to the counter. Each
 * leg bends through a control point pushed sideways from the leg's midpoint. The coin stays hidden
 * until the first leg actually starts: it then activates and calls OnCoinStart, and on arrival it
 * deactivates and calls OnCoinEndPath. Awake must have run before Init so rectTransform is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows.InGameWindows.CurrencyAddAnimation
{
    public class CurrencyAnimationIcon : MonoBehaviour
    {
        private RectTransform rectTransform;

        private Tweener shakeTweener;

        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
        }

        public void Init(AddCurrencyAnimation controller, Sprite currencyIcon, Vector3 spawnPosition, Vector3 endPosition)
        {
            var parameters = controller.Parameters;
            rectTransform.position = spawnPosition;
            rectTransform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));

            // DOLocalPath works in the parent's local space, so both world points are converted to
            // it.
            var endLocalPosition = transform.parent.InverseTransformPoint(endPosition);

            var spawnLocalPosition = transform.parent.InverseTransformPoint(spawnPosition);
            
            SetupSprite(currencyIcon);

            var randPosition = RandomPositionAround(
                spawnLocalPosition,
                parameters.coins.maxDistance
            );

            // The current local position equals the spawn point, since it was just set.
            var controlPoint1 = GetMiddleRandPerpendicularPosition(rectTransform.localPosition, randPosition);
            var controlPoint2 = GetMiddleRandPerpendicularPosition(randPosition, endLocalPosition);
            
            var seq = DOTween.Sequence();

            // The whole sequence waits a random delay first, so coins from one explosion launch
            // staggered.
            seq.Append(rectTransform.DOLocalPath(
                    new Vector3[] {controlPoint1, randPosition},
                    parameters.coins.firstPathTime,
                    PathType.CatmullRom, PathMode.TopDown2D, 10
                )
                .SetEase(parameters.coins.firstPathEase).OnStart(() =>
                {
                    // OnStart fires only after the delay, so the coin becomes visible and is
                    // counted by the controller at the moment it starts moving.
                    rectTransform.DORotate(new Vector3(0, 0, Random.Range(0f, 500f)), 0.5f, RotateMode.Fast);
                    gameObject.SetActive(true);

                    controller.OnCoinStart();
                })
                .OnComplete(() =>
                {
                    if (shakeTweener != null)
                    {
                        shakeTweener.Complete(true);
                    }
                })
            ).SetDelay(Random.Range(0, parameters.coins.firstPathMaxDelay));

            // The second leg gets its own random duration and delay. InQuint keeps the coin slow
            // at first, then fast into the counter.
            var secondPathTime = Random.Range(parameters.coins.secondPathMinTime, parameters.coins.secondPathMaxTime);
            var tween = rectTransform.DOLocalPath(
                    new Vector3[] {controlPoint2, endLocalPosition},
                    secondPathTime,
                    PathType.CatmullRom, PathMode.TopDown2D, 10
                )
                .SetEase(Ease.InQuint)
                .SetDelay(Random.Range(0, parameters.coins.secondPathMaxDelay))
                .OnComplete(() => { OnCoinEndMove(controller); });

            seq.Append(tween);
        }

        private void SetupSprite(Sprite currencyIcon)
        {
            var img = GetComponentInChildren<Image>();
            if (img != null)
            {
                img.sprite = currencyIcon;
            }
        }

        private Vector2 RandomPositionAround(Vector3 spawnPosition, float distance)
        {
            return (Vector2)spawnPosition + Random.insideUnitCircle * distance;
        }
        
        /// <summary>
        /// Crossing the direction with forward gives its in-plane perpendicular. For example, start
        /// (0,0) and end (100,0) give middle (50,0) and perpendicular (0,-1). The distance is 25,
        /// so the result lies between (50,-25) and (50,25). When start equals end, the
        /// perpendicular is zero and the midpoint is returned.
        /// </summary>
        private Vector2 GetMiddleRandPerpendicularPosition(Vector2 start, Vector2 end)
        {
            var middlePosition = Vector2.Lerp(start, end, 0.5f);
            var direction = middlePosition - start;
                
            Vector3 cross = Vector3.Cross(direction, Vector3.forward).normalized;

            var distance = Vector3.Distance(start, end)*0.25f;
            var middlePerpendicularPos = middlePosition + (Vector2)cross * distance * Random.Range(-1f, 1f);
            return middlePerpendicularPos;
        }

        /// <summary>
        /// Deactivating before notifying lets AllDisabled count this coin as finished.
        /// </summary>
        private void OnCoinEndMove(AddCurrencyAnimation controller)
        {
            gameObject.SetActive(false);
            controller.OnCoinEndPath();
        }
    }
}
