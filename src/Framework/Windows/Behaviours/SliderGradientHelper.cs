/*
 * Sets a "_GradientOffsets" vector on the slider's fill image material from the slider value. It
 * applies the value once in Awake and again on every change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace H.Framework.Windows.Behaviours
{
    [RequireComponent(typeof(Slider))]
    public class SliderGradientHelper : MonoBehaviour
    {
        [SerializeField] private Vector4 gradientOffsets;
        [SerializeField] private float gradientScaleFactor;

        private Image fillImage;

        private void Awake()
        {
            var slider = GetComponent<Slider>();
            fillImage = slider.fillRect.GetComponent<Image>();

            slider.onValueChanged.AddListener(OnSliderChange);
            // Applies the starting value right away, because onValueChanged only fires on later
            // changes.
            OnSliderChange(slider.value);
        }

        private void OnSliderChange(float value)
        {
            Vector4 gradientOffset = gradientOffsets;

            // Example: a value of 0.25 with a scale factor of 2 multiplies the offsets by 1.5. At
            // a value of about 1 the configured offsets are used unscaled.
            if (!Mathf.Approximately(value, 1))
            {
                gradientOffset *= (1 - value) * gradientScaleFactor;
            }

            fillImage.material.SetVector("_GradientOffsets", gradientOffset);
        }
    }
}
