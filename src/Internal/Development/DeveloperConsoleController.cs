/*
 * Singleton that opens the developer console after a burst of taps in the top-right corner of the
 * screen. Start subscribes to scene loads and sizes a ring buffer of tap times to clicksCount.
 * Update records each qualifying tap and activates the console when the oldest and newest times in
 * the buffer are within clicksDelays seconds. A scene load clears both the taps and customActions,
 * so custom console buttons have to be registered again for each scene. CloseConsole hides the
 * console and lets Update count taps again.
 */
using System.Collections.Generic;
using H.Common;
using H.Framework;
using H.Framework.Utils;
using UnityEngine;
using UnityEngine.Events;

namespace H.Internal.Development
{
    public class DeveloperConsoleController : Singleton<DeveloperConsoleController>
    {
        [SerializeField] private GameObject consoleInstance;

        [SerializeField] private float activateAreaSize = .1f;
        [SerializeField] private int clicksCount = 5;
        [SerializeField] private float clicksDelays = 2f;

        [SerializeField] private int softCurrencyValue = 50;

        [HideInInspector] public Dictionary<string, UnityAction> customActions = new Dictionary<string, UnityAction>();

        private float[] clickTimes;
        private int currentClickIndex = 0;

        private bool isActive;
        private bool isInitialized;
        private bool isQuitting;

        private void Awake() => 
            Destroy(gameObject);

        private void Start()
        {
            HFramework.Scenes.OnLoadScene += ResetOnSceneLoad;
            isInitialized = true;

            clickTimes = new float[clicksCount];
            ResetClicks();
        }

        private void ResetOnSceneLoad(string sceneName)
        {
            ResetClicks();
            customActions.Clear();
        }

        private void ResetClicks()
        {
            currentClickIndex = 0;
            for(int i = 0; i < clickTimes.Length; i++)
            {
                // float.MinValue marks an empty slot; ShouldActivate returns false on any negative
                // time, so every slot must hold a real tap first.
                clickTimes[i] = float.MinValue;
            }
        }

        private void Update()
        {
            if(isActive)
            {
                return;
            }

            if(CheckClickOrTouch())
            {
                // Writes into the ring buffer: with 5 slots the index goes from 0 to 4 and wraps
                // back to 0, overwriting the oldest tap.
                clickTimes[currentClickIndex] = Time.timeSinceLevelLoad;
                currentClickIndex = (currentClickIndex + 1) % clickTimes.Length;

                if(ShouldActivate())
                {
                    Activate();
                }
            }
        }

        private bool CheckClickOrTouch()
        {
            // The same pixel size is used on both axes; for example, width 1080 and size 0.1 give
            // 108, so a tap counts when x is at least 972 and it lies within 108 pixels of the top
            // edge.
            float area = activateAreaSize * Screen.width;

            var point = ClickOrTouchPoint();

            if(point != null && point.Value.x >= Screen.width - area && Screen.height - point.Value.y <= area)
            {
                return true;
            }
            return false;
        }

        private Vector2? ClickOrTouchPoint()
        {
            // Only the first touch counts, and only in its Began phase, so holding a finger down
            // registers one tap; mouse clicks are not read.
            if(Input.touchCount > 0)
            {
                var touch = Input.touches[0];
                if(touch.phase == TouchPhase.Began)
                {
                    return touch.position;
                }
            }

            return null;
        }

        private bool ShouldActivate()
        {
            float min = float.MaxValue;
            float max = float.MinValue;
            foreach (var time in clickTimes)
            {
                if (time < 0)
                {
                    return false;
                }

                if (time < min)
                {
                    min = time;
                }

                if (time > max)
                {
                    max = time;
                }
            }
            // For example, taps at 1.0, 1.4, 1.8, 2.2 and 2.6 span 1.6 seconds, which is within
            // the default 2, so the console opens.
            return max - min <= clicksDelays;
        }

        private void Activate()
        {
            consoleInstance.SetActive(true);
            isActive = true;
            ResetClicks();
        }

        #region Actions

        // custom actions should be passed to customActions dictionary

        // these are some defaults

        public void AddSoftCurrency() => HCommon.Shop.TryAddSoftCurrency(softCurrencyValue);

        public void CloseConsole()
        {
            if(!isActive)
            {
                return;
            }

            consoleInstance.SetActive(false);
            isActive = false;
        }

        private void OnApplicationQuit()
        {
            isQuitting = true;
        }

        private void OnDestroy()
        {
            // Unsubscribes only if Start ran and subscribed.
            if (GameController.IsQuitting || !isInitialized)
            {
                return;
            }

            HFramework.Scenes.OnLoadScene -= ResetOnSceneLoad;
        }
        #endregion
    }
}
