/*
 * Flash image that fades and shrinks every frame and brightens and grows on each coin hit. One
 * clamped value serves as both its alpha and its scale.
 */
using H.Common.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows.InGameWindows.CurrencyAddAnimation
{
    [RequireComponent(typeof(Image))]
    public class CurrencyFlash : MonoBehaviour
    {
        private Image image;
        private float alpha;

        [SerializeField] private float alphaOverTime = 1f;
        [SerializeField] private float coinHitAlpha = 0.5f;

        public float Alpha
        {
            // Clamped to 0 to 2, so coin hits cannot push it past double size and the decay stops
            // at zero.
            set { alpha = Mathf.Clamp(value, 0f, 2f); }
            get { return alpha; }
        }

        private void Awake()
        {
            image = GetComponent<Image>();
        }

        private void Update()
        {
            // Example: with alphaOverTime at 1, an alpha of 0.5 reaches 0 after half a second, and
            // the scale reaches zero with it.
            Alpha -= alphaOverTime * Time.deltaTime;
            
            Color color = image.color;
            color.a = Alpha;
            image.color = color;
            
            float scale = Alpha;
            
            transform.localScale = new Vector3(scale, scale);
        }

        public void OnCoinHit()
        {
            Alpha += coinHitAlpha;
        }
    }
}
