/*
 * Formats an event and logs it once per selected target after a subclass adds its parameters, and
 * routes gameplay-start and window-close events to virtual hooks that a game's subclass overrides.
 */
using System;
using System.Linq;
using H.Framework.Windows;
using UnityEngine;

namespace H.Common.Analytics
{
    /// <summary>
    /// Logs the game's events to their analytics targets. The targets are servers that are not here: each gets one log
    /// line. A game's controller adds its own parameters to every event.
    /// </summary>
    public class BaseAnalyticsController : MonoBehaviour
    {
        public void LogCustomEvent(CustomEventData eventData)
        {
            // AddParameters runs first so the game's own parameters appear in every target's line.
            AddParameters(ref eventData);

            // Null or empty fields are dropped: Group "gameplay", no Type and Description "death"
            // give "gameplay/death".
            var fields = string.Join("/", new[] { eventData.Group, eventData.Type, eventData.Description }.Where(f => !string.IsNullOrEmpty(f)));
            var parameters = string.Join(", ", eventData.AdditionalParameters.Select(p => $"{p.Key}={p.Value}"));
            foreach (AnalyticsTarget target in Enum.GetValues(typeof(AnalyticsTarget)))
            {
                // Enum.GetValues also yields All, and HasFlag(All) is true when all three bits are
                // set, so skipping it keeps a full target to three lines: HBI, Firebase,
                // AppsFlyer.
                if (target != AnalyticsTarget.All && eventData.Target.HasFlag(target))
                {
                    Debug.Log($"Analytics {target}: {eventData.Name} ({fields}) {{{parameters}}}");
                }
            }
        }

        protected virtual void AddParameters(ref CustomEventData eventData)
        {
        }

        /// <summary>
        /// Destroys this GameObject whenever another instance of T is in the scene.
        /// </summary>
        protected void CheckForOtherInstances<T>() where T : BaseAnalyticsController
        {
            if (FindObjectsOfType<T>().Any(other => other != this))
            {
                Destroy(gameObject);
            }
        }

        private void Start()
        {
            HCommon.Game.OnGameplayStart += OnGameplayStart;
            HCommon.Windows.OnWindowClose += OnWindowClosed;
        }

        private void OnWindowClosed(Window window)
        {
            OnWindowClose();
        }

        protected virtual void OnGameplayStart()
        {
        }

        protected virtual void OnWindowClose()
        {
        }

        private void OnDestroy()
        {
            // While quitting, reading HCommon.Game or Windows could find no module and create a
            // new one, so unsubscribing is skipped.
            if (!GameController.IsQuitting)
            {
                HCommon.Game.OnGameplayStart -= OnGameplayStart;
                HCommon.Windows.OnWindowClose -= OnWindowClosed;
            }
        }
    }
}
