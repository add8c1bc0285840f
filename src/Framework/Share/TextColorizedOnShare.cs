/*
 * Instead of hiding a Text for a share capture, recolors it to the game config's top bar color.
 * Show restores the color read in Awake. Neither override calls the base class, so the object
 * stays active throughout.
 */
using H.Common;
using H.Framework;
using H.Framework.Config;
using UnityEngine;
using UnityEngine.UI;

namespace H.Framework.Share
{
    [RequireComponent(typeof(Text))]
    public class TextColorizedOnShare : ElementHidingOnShare
    {
        Text textField;
        Color baseColor;

        void Awake()
        {
            textField = GetComponent<Text>();
            baseColor = textField.color;
        }

        public override void Hide()
        {
            GameConfig gameConfig = HCommon.Config.GetGameConfig();
            textField.color = gameConfig.TopBarColor;
        }

        public override void Show()
        {
            textField.color = baseColor;
        }
    }
}
