/*
 * Plays an explosion at a given position: a flash that scales up and fades to clear, plus smoke
 * clouds that each get a random rotation, drift, size and fade delay. Awake hides the object and
 * collects the clouds. Explode shows it and starts all the tweens, with timings from the explosion
 * group of CurrencyAnimationParameters.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using H.Common.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows.InGameWindows.CurrencyAddAnimation
{
    public class ExplodeAnimation : MonoBehaviour
    {
        public Image flashImage;
        public Transform smokeCloudsParent;

        private List<Image> smokeClouds;

        private void Awake()
        {
            // Zero scale keeps the explosion invisible until Explode sets it back to one.
            transform.localScale = Vector3.zero;
            // Includes inactive children. If the parent itself has an Image, it is also treated as
            // a cloud.
            smokeClouds = smokeCloudsParent.GetComponentsInChildren<Image>(true).ToList();
        }

        public void Explode(Vector3 position, CurrencyAnimationParameters parameters)
        {
            transform.localScale = Vector3.one;
            transform.position = position;

            AnimateFlashImage(parameters);
            
            foreach (Image smokeCloud in smokeClouds)
            {
                AnimateSmokeCloud(parameters, smokeCloud);
            }
        }

        private void AnimateFlashImage(CurrencyAnimationParameters parameters)
        {
            flashImage.rectTransform.localScale = Vector3.zero;
            // Grows from zero to flashScale over flashScaleTime, while the color fade below runs
            // in parallel after its own delay.
            flashImage.rectTransform.DOScale(Vector3.one * parameters.explosion.flash.flashScale, parameters.explosion.flash.flashScaleTime);
            
            var parametersFlash = parameters.explosion.flash;
            // Starts after flashColorOutTime and lasts flashClearTime.
            flashImage.DOColor(Color.clear, parametersFlash.flashClearTime)
                .SetDelay(parametersFlash.flashColorOutTime);
        }

        private void AnimateSmokeCloud(CurrencyAnimationParameters parameters, Image smokeCloud)
        {
            RectTransform rt = smokeCloud.rectTransform;
            // Every cloud starts at the explosion center before drifting.
            rt.position = transform.position;
            // The integer overload of Random.Range gives a whole-number angle from 0 to 359.
            rt.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
            // Drift and growth share smoke.delay, so the two start together.
            rt.DOMove(RandomPositionAround(parameters.explosion.smoke.maxShift), parameters.explosion.smoke.shiftTime)
                .SetDelay(parameters.explosion.smoke.delay);

            rt.localScale = Vector3.zero;
            Vector3 scale = Vector3.one * Random.Range(parameters.explosion.smoke.endMinScale, parameters.explosion.smoke.endMaxScale);
            rt.DOScale(scale, parameters.explosion.smoke.scaleTime)
                .SetEase(parameters.explosion.smoke.scaleEase)
                .SetDelay(parameters.explosion.smoke.delay);
            
            // The fade delay is drawn separately for each cloud, so the clouds vanish at slightly
            // different times.
            smokeCloud.DOColor(Color.clear, parameters.explosion.smoke.disappearTime)
                .SetEase(parameters.explosion.smoke.disappearEase)
                .SetDelay(Random.Range(parameters.explosion.smoke.disappearMinDelay, parameters.explosion.smoke.disappearMaxDelay));
        }

        private Vector3 RandomPositionAround(float distance)
        {
            // insideUnitCircle lies in the XY plane, so the offset has z = 0. With maxShift 2, the
            // target is at most 2 units from the center.
            return transform.position + (Vector3) Random.insideUnitCircle * distance;
        }
    }
}
