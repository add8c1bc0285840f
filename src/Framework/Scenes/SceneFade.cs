/*
 * Fades a CanvasGroup overlay. Update moves alpha toward 1 while faded is positive and toward 0
 * otherwise, crossing the full range in fadeTime seconds. FadeIn turns the children on and blocks
 * input, then raises faded after one frame; FadeOut does the reverse. Because faded is a counter,
 * overlapping fade-ins and fade-outs cancel out.
 */
using System.Collections;
using H.Framework.Utils;
using UnityEngine;

namespace H.Framework.Scenes
{
    [RequireComponent(typeof(CanvasGroup))]
    public class SceneFade : CacheBehaviour
    {
        [SerializeField]
        private float fadeTime = 0.2f;

        protected int faded = 0;
        
        CanvasGroup canvasGr;

        void Awake()
        {
            canvasGr = GetComponent<CanvasGroup>();
            SetChildrenActive(false);
        }

        private void Update()
        {
            // For example, fadeTime 0.2 at 60 frames a second moves alpha about 0.083 per frame,
            // so a full fade takes about 12 frames.
            canvasGr.alpha = Mathf.Clamp01(canvasGr.alpha + Time.deltaTime / fadeTime * (faded > 0 ? 1f : -1f));
        }

        public void FadeIn()
        {
            StartCoroutine(FadeInCor());
        }

        public void FadeOut()
        {
            StartCoroutine(FadeOutCor());
        }

        IEnumerator FadeInCor()
        {
            canvasGr.blocksRaycasts = true;
            SetChildrenActive(true);
            yield return null;
            faded++;
        }

        IEnumerator FadeOutCor()
        {
            canvasGr.blocksRaycasts = false;
            SetChildrenActive(false);
            yield return null;
            faded--;
        }

        private void SetChildrenActive(bool mode)
        {
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(mode);
            }
        }
    }
}
