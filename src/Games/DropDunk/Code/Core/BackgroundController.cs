/*
 * Flashes the background by tweening the two colour properties of one shared default material
 * toward the colours of another material. One flash material is used for a score and another for a
 * perfect score.
 */
using DG.Tweening;
using UnityEngine;

namespace H.Games.DropDunk.Code.Core
{
    public class BackgroundController : DropDunkSingleton<BackgroundController>
    {
        [SerializeField]
        private Material defaultMaterial;
        [SerializeField]
        private Material flashMaterial;
        [SerializeField]
        private Material flashPerferctMaterial;
        [SerializeField]
        private float animationTime = 0.3f;

        public void FlashScore()
        {
            FlashBackground(flashMaterial);
        }
        
        public void FlashPerfect()
        {
            FlashBackground(flashPerferctMaterial);
        }

        private void FlashBackground(Material material)
        {
            // Completing any running tweens first snaps the material to their end values, so quick
            // repeat flashes never fight over the same property.
            defaultMaterial.DOKill(true);
            // InFlash with overshoot 2 gives an even number of flashes, so each colour ends back
            // at its start value. SetUpdate(true) keeps the flash running while Time.timeScale is
            // zero.
            defaultMaterial.DOColor(material.GetColor("_Color1"), "_Color1", animationTime).SetEase(Ease.InFlash, 2f, 0f).SetUpdate(true);
            defaultMaterial.DOColor(material.GetColor("_Color2"), "_Color2", animationTime).SetEase(Ease.InFlash, 2f, 0f).SetUpdate(true);
        }

        private void OnDestroy()
        {
            // Completes the tweens so the shared material asset is not left half-tinted once this
            // object is gone.
            defaultMaterial.DOKill(true);
        }
    }
}
