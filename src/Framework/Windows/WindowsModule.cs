/*
 * Tracks open windows and, for each one, the windows it made invisible when it opened. OpenWindow
 * loads the prefab, hides every open window that no other window already covers, instantiates the
 * new one under the canvas and shows it; OnWindowClosed, called from Window.Hide, drops the
 * window, shows the ones it covered, then raises OnWindowClose. Hiding only changes the
 * CanvasGroup, so every window prefab needs one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using H.Internal.Windows;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace H.Framework.Windows
{
    /// <summary>
    /// Opens the windows of Resources "Windows/&lt;WindowType&gt;" under the "Windows" canvas of the current scene, so that
    /// loading a scene closes them.
    /// </summary>
    public class WindowsModule : MonoBehaviour
    {
        private const string WINDOWS_PATH = "Windows/";
        private const string WINDOWS_CANVAS = "Windows";

        /// <summary>
        /// Raised by CustomizationItemButton with category and item id after a click that finds the
        /// item owned or buys it.
        /// </summary>
        public UnityAction<string, string> OnVanityItemButtonClick;
        public UnityAction<Window> OnWindowClose;

        private readonly List<Window> openWindows = new List<Window>();
        /// <summary>
        /// Maps each open window to the windows it made invisible; a window sits in at most one
        /// list because OpenWindow skips windows that are already covered.
        /// </summary>
        private readonly Dictionary<Window, List<Window>> coveredWindows = new Dictionary<Window, List<Window>>();

        /// <summary>Opens the window after the delay (real time). hideOpen: the windows that show are hidden under it until it closes.</summary>
        public void OpenWindow(WindowType type, bool hideOpen = true, float delay = 0f)
        {
            // A delayed open re-enters with delay 0 after real-time seconds, so it still runs
            // while Time.timeScale is 0.
            if (delay > 0f)
            {
                StartCoroutine(OpenAfter(type, hideOpen, delay));
                return;
            }

            // Example: WindowType.Pause loads "Windows/Pause".
            var prefab = Resources.Load<Window>(WINDOWS_PATH + type);
            if (prefab == null)
            {
                Debug.LogError("No window prefab " + WINDOWS_PATH + type);
                return;
            }

            // Drops windows destroyed without going through Hide, which Unity's == reports as
            // null.
            openWindows.RemoveAll(w => w == null);
            // Example: with Start open, opening Pause covers Start; opening Settings then covers
            // only Pause. Closing Settings shows Pause again, and closing Pause shows Start again.
            var covered = hideOpen ? openWindows.Where(w => !coveredWindows.Values.Any(c => c.Contains(w))).ToList() : new List<Window>();
            covered.ForEach(w => SetShown(w, false));

            var window = Instantiate(prefab, GetCanvas());
            openWindows.Add(window);
            coveredWindows[window] = covered;
            window.Show();
        }

        private IEnumerator OpenAfter(WindowType type, bool hideOpen, float delay)
        {
            yield return new WaitForSecondsRealtime(delay);
            OpenWindow(type, hideOpen);
        }

        public T GetWindow<T>() where T : Window
        {
            // The first open window of that type in opening order, or null if there is none.
            return openWindows.OfType<T>().FirstOrDefault(w => w != null);
        }

        public void SwapWindows(Window window, WindowType type)
        {
            // Hide runs first, so the windows the old one covered are shown again and are then
            // covered by the new one.
            window.Hide();
            OpenWindow(type);
        }

        public void OpenPause()
        {
            OpenWindow(WindowType.Pause);
            // Works because OpenWindow with no delay adds the window at once, so GetWindow finds
            // it straight away.
            GetWindow<WindowPause>().PreparePauseWindow();
        }

        public void OpenInGameShop()
        {
            OpenWindow(WindowType.InGameShop);
        }

        public void OpenAvatars()
        {
            OpenWindow(WindowType.Avatars);
        }

        public void OnWindowClosed(Window window)
        {
            // For a window not tracked here, only OnWindowClose fires.
            openWindows.Remove(window);
            List<Window> covered;
            if (coveredWindows.TryGetValue(window, out covered))
            {
                coveredWindows.Remove(window);
                // Covered windows destroyed in the meantime are skipped.
                covered.Where(w => w != null).ToList().ForEach(w => SetShown(w, true));
            }

            if (OnWindowClose != null)
            {
                OnWindowClose(window);
            }
        }

        /// <summary>A covered window stays active, so that its scripts keep running; its CanvasGroup hides it.</summary>
        private static void SetShown(Window window, bool isShown)
        {
            var canvasGroup = window.GetComponent<CanvasGroup>();
            // Kills the group's running tweens so that a fade cannot overwrite the alpha set next.
            canvasGroup.DOKill();
            canvasGroup.alpha = isShown ? 1f : 0f;
            canvasGroup.blocksRaycasts = isShown;
        }

        private Transform GetCanvas()
        {
            // Looks the canvas up by name on every open; when none exists, the new one also gets a
            // GraphicRaycaster so its windows receive clicks.
            var canvas = FindObjectsOfType<Canvas>().FirstOrDefault(c => c.name == WINDOWS_CANVAS);
            if (canvas == null)
            {
                canvas = new GameObject(WINDOWS_CANVAS).AddComponent<Canvas>();
                canvas.gameObject.AddComponent<GraphicRaycaster>();
            }

            return canvas.transform;
        }
    }
}
