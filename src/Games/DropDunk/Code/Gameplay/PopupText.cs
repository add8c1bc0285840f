/*
 * Shows short-lived pooled text labels under this transform. Each ShowText call spawns a copy of
 * the template label, positions, scales and activates it, and returns it to the pool after one
 * real-time second. The shorter overloads fill in defaultFontSize and Vector3.zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using H.Games.DropDunk.Code.Core;
using H.Games.DropDunk.Code.Extensions;

namespace H.Games.DropDunk.Code.Gameplay {
    public class PopupText : MonoBehaviour {

        [SerializeField] private Text textLabel;
        [SerializeField] private int defaultFontSize;

        public void ShowText(string text, int fontSize, Vector3 position) {
            Text new_label = DropDunkSingleton<ObjectPool>.Instance.Spawn<Text>(textLabel.gameObject);
            new_label.transform.SetParent(transform);
            new_label.rectTransform.anchoredPosition = position;
            // Scale is fontSize / 200, e.g. a fontSize of 100 gives 0.5.
            new_label.transform.localScale = Vector3.one * fontSize / 200;
            new_label.text = text;
            new_label.gameObject.Activate();
            StartCoroutine(Hide(new_label.gameObject));
        }

        private IEnumerator Hide(GameObject textObject) {
            // Real time is used so labels still vanish when Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1);

            DropDunkSingleton<ObjectPool>.Instance.Despawn(textObject);
        }

        public void ShowText(string text) {
            ShowText(text, defaultFontSize, Vector3.zero);
        }

        public void ShowText(string text, Vector3 position) {
            ShowText(text, defaultFontSize, position);
        }

        public void ShowText(string text, int fontSize) {
            ShowText(text, fontSize, Vector3.zero);
        }
    }
}
