/*
 * Shares a screenshot with text through NativeShare. Share logs a click event and starts a
 * coroutine. The coroutine plays a sound, hides every ElementHidingOnShare, requests a screenshot
 * and restores the UI one frame later. It then opens the loader and flash windows and waits until
 * a second has passed since capture before sharing the file. A new Share stops any share still in
 * progress.
 */
using System.Collections;
using System.IO;
using H.Common;
using H.Common.Analytics;
using H.Framework;
using H.Framework.Utils;
using UnityEngine;

namespace H.Framework.Share
{
    [RequireComponent(typeof(NativeShare))]
    public class ShareService : MonoBehaviour
    {
        private const string FILE_NAME = "share_screenshot.png";
        private const float DELAY = 1f;

        NativeShare mNativeShare;

        private float screenshotTimestamp = -1;

        public void Capture()
        {
            // GetPath expects the file under persistentDataPath with this name.
            ScreenCapture.CaptureScreenshot(FILE_NAME);
            // Real-time stamp that ShareCoroutine waits on. It is -1 before any capture.
            screenshotTimestamp = Time.realtimeSinceStartup;
        }

        public void ShareScreenshot()
        {
            Share(HCommon.Config.GetGameConfig().ShareText);
        }

        public void Share(string text)
        {
            StopAllCoroutines();
            LogShareEvent();
            StartCoroutine(MakeScreenshotCoroutine(text));
        }

        private IEnumerator MakeScreenshotCoroutine(string text)
        {
            HCommon.Audio.PlaySFX(SFXType.Share);

            var uiElements = FindObjectsOfType<ElementHidingOnShare>();
            HideUI(uiElements);
            Capture();

            // One frame passes so the end-of-frame capture sees the UI hidden.
            yield return null;

            ShowUI(uiElements);

            HFramework.Windows.OpenWindow(Framework.Windows.WindowType.AsyncLoader, false, 0f);
            HFramework.Windows.OpenWindow(Framework.Windows.WindowType.CameraFlash, false, 0f);

            yield return StartCoroutine(ShareCoroutine(text));
        }

        private void HideUI(ElementHidingOnShare[] elements)
        {
            foreach (var element in elements)
                element.Hide();
        }

        private void ShowUI(ElementHidingOnShare[] elements)
        {
            foreach (var element in elements)
                element.Show();
        }

        private IEnumerator ShareCoroutine(string text)
        {
            // Gives the screenshot file time to be written. For example, a capture at 10.0 s means
            // sharing starts no earlier than 11.0 s.
            while ((Time.realtimeSinceStartup - screenshotTimestamp) < DELAY)
            {
                yield return null;
            }

            nativeShare.Share(text, GetPath(), string.Empty, string.Empty);
        }

        private static string GetPath()
        {
            return Path.Combine(Application.persistentDataPath, FILE_NAME);
        }

        private void LogShareEvent()
        {
            HCommon.Analytics.LogCustomEvent(
                new CustomEventData(
                        "send_challenge_clicked",
                        AnalyticsConst.VALUE_MENU,
                        AnalyticsConst.VALUE_CHALLENGE,
                        AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer
                    )
            );
        }

        /// <summary>
        /// Fetches the required NativeShare on first use and caches it in mNativeShare.
        /// </summary>
        private NativeShare nativeShare
        {
            get { return HUtils.GetComponent(ref mNativeShare, true); }
        }
    }
}
