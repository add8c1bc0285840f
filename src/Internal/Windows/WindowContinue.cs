/*
 * Continue window that, when shown, fills in the best and current scores and tints its images with
 * the game config's two colors. It also hides the gameplay interface and applies the game's font
 * to all of its texts.
 */
using H.Common;
using H.Framework;
using H.Framework.Config;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
    public class WindowContinue : WindowFade
    {
        [SerializeField] private Text bestScoreField;
        [SerializeField] private Text currentScoreField;

        [SerializeField] private Image[] baseColorImages;
        [SerializeField] private Image[] secondColorImages;

        protected override void OnShow()
        {
            // The base show logic runs first, then the content is filled.
            base.OnShow();

            GameSaveData gameData = HCommon.Save.GetLocalGameSave<GameSaveData>();
            // Scores are written as whole numbers without decimals.
            bestScoreField.text = gameData.GetBestScore().ToString("0");
            currentScoreField.text = HCommon.GameplayInterface.GetScore().ToString("0");
            GameConfig config = HCommon.Config.GetGameConfig();
            SetImagesColor(baseColorImages, config.BaseColor);
            SetImagesColor(secondColorImages, config.SecondColor);

            HCommon.GameplayInterface.Hide();
            
            Font gameFont = HCommon.GameplayInterface.GetGameFont();
            // When the gameplay interface reports no font, the window keeps its own fonts.
            if (gameFont != null)
            {
                SetFont(gameFont);
            }
        }

        private static void SetImagesColor(Image[] images, Color color)
        {
            foreach (Image image in images)
            {
                // Null entries are skipped, so empty slots in the arrays are allowed.
                if (image != null)
                {
                    image.color = color;
                }
            }
        }

        private void SetFont(Font font)
        {
            // Passing true includes inactive children, so texts that appear later also get the
            // font.
            Text[] texts = GetComponentsInChildren<Text>(true);
            foreach (Text text in texts)
            {
                text.font = font;
            }
        }
    }
}
