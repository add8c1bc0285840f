/*
 * Turns horizontal drags over the leaderboards window into board changes. While the primary button
 * is held, a drag past minValueToMove makes the window follow, offset by that dead zone. A drag
 * past minValueToSwipe blocks input and lets the child Next or Previous button perform the swipe.
 * An early release tweens the window back to zero. Input stays blocked after a swipe or once the
 * window hides, and for startingDelay seconds at start when that delay is positive.
 */
using System.Collections;
using DG.Tweening;
using H.Common;
using H.Framework;
using Facebook.Unity;
using UnityEngine;
namespace H.Internal.Windows
{
    public class LeaderboardSwipeListener : MonoBehaviour
    {
        [SerializeField]
        private float startingDelay = 0f;

        [SerializeField]
        private float backTime = 0.1f;

        /// <summary>
        /// These thresholds are fractions of Screen.width. For example, 0.3 on a 1080-pixel-wide
        /// screen gives 324 pixels.
        /// </summary>
        [SerializeField]
        private float minWidthPercentToSwipe;

        /// <summary>
        /// Computed once in Start, so later changes to the screen width are not picked up.
        /// </summary>
        private float minValueToSwipe;

        [SerializeField]
        private float minWidthPercentToMove;

        private float minValueToMove;

        private WindowLeaderboards windowLeaderboards;
        private RectTransform windowTransform;

        private bool isBlocked;

        private bool isHoldDown;
        private float startingXPosition;

        private void Start()
        {
            // Without a leaderboards window, this component removes itself.
            windowLeaderboards = HFramework.Windows.GetWindow<WindowLeaderboards>();
            if (windowLeaderboards == null)
            {
                Destroy(this);
                return;
            }

            windowTransform = windowLeaderboards.GetComponent<RectTransform>();
            // Once the window hides, drags stay blocked for the rest of this component's life,
            // because only UnblockAfterDelay clears isBlocked.
            windowLeaderboards.OnWindowHide += BlockInput;

            minValueToSwipe = minWidthPercentToSwipe * Screen.width;
            minValueToMove = minWidthPercentToMove * Screen.width;

            if (startingDelay > 0)
            {
                isBlocked = true;
                StartCoroutine(UnblockAfterDelay(startingDelay));
            }
        }

        private IEnumerator UnblockAfterDelay(float delay)
        {
            yield return new WaitForSecondsRealtime(delay);
            isBlocked = false;
        }

        private void Update()
        {
            if (isBlocked)
            {
                return;
            }

            // A press starts tracking once per hold and a release ends it; ProcessHoldDown runs
            // every frame while the button is held.
            if (Input.GetMouseButton(0))
            {
                if (!isHoldDown)
                {
                    StartProcess();
                }
            }
            else
            {
                if (isHoldDown)
                {
                    EndProcess();
                }
            }

            if (isHoldDown)
            {
                ProcessHoldDown();
            }
        }

        public void StartProcess()
        {
            if (isBlocked)
            {
                return;
            }

            isHoldDown = true;
            startingXPosition = Input.mousePosition.x;
        }

        public void EndProcess()
        {
            // isHoldDown is cleared before the blocked check, so a block always ends the drag. The
            // snap-back tween runs only when input is not blocked, which leaves the window where a
            // swipe put it.
            isHoldDown = false;

            if (isBlocked)
            {
                return;
            }

            windowTransform.DOAnchorPos(Vector2.zero, backTime, false);
        }

        private void ProcessHoldDown()
        {
            // A positive difference is a drag to the right. The swipe test comes first, so a
            // distance past both thresholds swipes rather than moves.
            var difference = Input.mousePosition.x - startingXPosition;
            var absValue = Mathf.Abs(difference);

            if(absValue >= minValueToSwipe)
            {
                BlockInput();
                // A right drag uses the Next button and a left drag the Previous button. If the
                // button is missing, the swipe only blocks input.
                if (difference > 0f)
                {
                    var button = GetComponentInChildren<NextLeaderboardButton>();
                    if (button != null)
                    {
                        button.Swipe(windowLeaderboards);
                    }
                }
                else
                {
                    var button = GetComponentInChildren<PreviousLeaderboardButton>();
                    if (button != null)
                    {
                        button.Swipe(windowLeaderboards);
                    }
                }
            }
            else if (absValue > minValueToMove)
            {
                // Subtracting the dead zone keeps the motion continuous. With minValueToMove at
                // 50, a 120-pixel drag to the right places the window at 70, and the same drag to
                // the left places it at -70.
                var newPositionX = difference > 0f ? difference - minValueToMove : difference + minValueToMove;
                windowTransform.anchoredPosition = new Vector2(newPositionX, 0);
            }
        }

        private void BlockInput()
        {
            // isBlocked is set before EndProcess runs, so the hold ends without the snap-back
            // tween.
            isBlocked = true;
            EndProcess();
        }

        private void OnDestroy()
        {
            if (GameController.IsQuitting)
            {
                return;
            }
            
            if (windowLeaderboards != null)
            {
                windowLeaderboards.OnWindowHide -= BlockInput;
            }
        }
    }
}
