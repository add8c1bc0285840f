/*
 * Result window. On show it tints images and texts from the game config, writes the best and
 * current scores, sets normal time scale, hides the gameplay interface, applies the game font and
 * listens for a continue. When destroyed outside app quit, it removes that listener and, unless a
 * continue happened, reports that gameplay ended. It can also spawn the currency-add animation as
 * its own child.
 */
using H.Common;
using H.Framework;
using H.Internal.Windows.InGameWindows.CurrencyAddAnimation;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
    public class WindowResult : WindowFade
    {
        [SerializeField] private Image[] baseColorImages;
        [SerializeField] private Image[] secondColorImages;
        [SerializeField] private Text[] resultScreenColorTexts;
        [SerializeField] private Image[] resultScreenColorImages;
        [SerializeField] private Text currentScoreField;
        [SerializeField] private Text bestScoreField;
        [SerializeField] private AddCurrencyAnimation currencyAdControllerPrefab;
        /// <summary>
        /// Set by the continue event and read in OnDestroy to decide whether gameplay ends.
        /// </summary>
        [HideInInspector] public bool isContinued;

        protected override void OnShow()
        {
            base.OnShow();

            var config = HCommon.Config.GetGameConfig();
            SetImagesColor(baseColorImages, config.BaseColor);
            SetImagesColor(secondColorImages, config.SecondColor);
            SetTextsColor(resultScreenColorTexts, config.ResultScreenColor);
            SetImagesColor(resultScreenColorImages, config.ResultScreenColor);

            var lastGameData = HCommon.Save.GetLocalGameSave<GameSaveData>();
            bestScoreField.text = lastGameData.GetBestScore().ToString("0");
            currentScoreField.text = HCommon.GameplayInterface.GetScore().ToString("0");

            HCommon.Game.OnGameContinue += OnContinueGame;

            // Sets normal time speed so the window's tweens and animations run whatever
            // Time.timeScale gameplay left behind.
            Time.timeScale = 1f;
            HCommon.GameplayInterface.Hide();
            
            Font gameFont = HCommon.GameplayInterface.GetGameFont();
            if (gameFont != null)
            {
                SetFont(gameFont);
            }
        }

        private void SetFont(Font font)
        {
            Text[] texts = GetComponentsInChildren<Text>(true);
            foreach (Text text in texts)
            {
                text.font = font;
            }
        }

        private void SetImagesColor(Image[] images, Color color)
        {
            foreach (Image image in images)
            {
                if (image != null)
                {
                    image.color = color;
                }
            }
        }

        private void SetTextsColor(Text[] texts, Color color)
        {
            foreach (Text text in texts)
            {
                if (text != null)
                {
                    text.color = color;
                }
            }
        }

        private void OnContinueGame()
        {
            isContinued = true;
        }

        public AddCurrencyAnimation SpawnCurrencyAdAnimation()
        {
            AddCurrencyAnimation addCurrencyAnimation = Instantiate(currencyAdControllerPrefab);
            // Passing false keeps the prefab's local layout, rather than its world position, when
            // it is parented under the window.
            addCurrencyAnimation.transform.SetParent(transform, false);
            return addCurrencyAnimation;
        }

        private void OnDestroy()
        {
            // During app quit the unsubscribe and gameplay-end calls are skipped entirely.
            if (GameController.IsQuitting)
            {
                return;
            }

            HCommon.Game.OnGameContinue -= OnContinueGame;

            // Destroying the window without a continue is what ends the gameplay session.
            if (!isContinued)
            {
                HCommon.Game.GameplayEnded();
            }
        }
    }
}
