/*
 * Turns the first touch into callbacks each frame. A touch beginning records its start time and
 * position and raises OnTouchDown. A held or moving touch updates SwipeDelta and raises OnDrag. An
 * ending touch raises OnTap if it lasted less than TAP_TIME, then OnDrop and OnTouchUp. Read the
 * exposed vectors inside those callbacks, because Reset zeroes them right after OnTouchUp.
 */
using H.Games.DropDunk.Code.Core;
using UnityEngine;
using UnityEngine.Events;

namespace H.Games.DropDunk.Code.Core
{
    public class TouchController : DropDunkSingleton<TouchController>
    {
        /// <summary>
        /// Seconds: a touch from 2.00 to 2.08 lasts 0.08 and counts as a tap, while one lasting
        /// 0.15 does not.
        /// </summary>
        private const float TAP_TIME = 0.1f;

        private Vector2 startTouch, swipeDelta, moveDelta, lastTouch;
        private bool isDraging;

        public Vector2 LastTouch { get { return lastTouch; } }
        public Vector2 SwipeDelta { get { return swipeDelta; } }
        public Vector2 MoveDelta { get { return moveDelta; } }

        public UnityAction OnTouchDown, OnDrag, OnTap, OnDrop, OnTouchUp;
        private float deltaTime, startTime;

        private void Awake()
        {
            Input.multiTouchEnabled = false;
        }

        private void Update()
        {
            if (Input.touches.Length > 0)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    isDraging = true;
                    startTime = Time.time;
                    startTouch = Input.touches[0].position;

                    if (OnTouchDown != null) OnTouchDown();
                }

                if (isDraging)
                {
                    if (Input.touches[0].phase == TouchPhase.Stationary || Input.touches[0].phase == TouchPhase.Moved)
                    {
                        // Measured from the start point, not the previous frame: a start of (100,
                        // 200) and a current position of (160, 180) give (60, -20).
                        swipeDelta = Input.touches[0].position - startTouch;
                        lastTouch = Input.mousePosition;

                        if (OnDrag != null) OnDrag();
                    }
                }

                if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
                {
                    deltaTime = Time.time - startTime;
                    if (deltaTime < TAP_TIME && OnTap != null) OnTap();

                    if (OnDrop != null) OnDrop();
                    if (OnTouchUp != null) OnTouchUp();

                    Reset();
                }
            }
        }

        private void Reset()
        {
            startTouch = swipeDelta = moveDelta = lastTouch = Vector2.zero;
            deltaTime = startTime = 0f;
            isDraging = false;
        }
    }
}
