/*
 * In-game HUD singleton showing the score; Create prepares it for a run, and visibility is
 * switched through the required CanvasGroup rather than by deactivating the object, so it stays
 * subscribed to OnGameContinue and reappears when play continues.
 */
using H.Framework.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace H.Common
{
    [RequireComponent(typeof(CanvasGroup))]
    public class GameplayInterfaceController : Singleton<GameplayInterfaceController>
    {
        [SerializeField] private Text scoreText;

        private long score;
        private Font gameFont;

        private void Awake()
        {
            HCommon.Game.OnGameContinue += Show;
        }

        private void OnDestroy()
        {
            if (!GameController.IsQuitting)
            {
                HCommon.Game.OnGameContinue -= Show;
            }
        }

        public void Create(Font font)
        {
            gameFont = font;
            if (font != null)
            {
                // The true argument includes inactive children, so texts hidden at setup time also
                // get the font.
                foreach (var text in GetComponentsInChildren<Text>(true))
                {
                    text.font = font;
                }
            }

            UpdateScore(0);
            Show();
        }

        public void UpdateScore(long points)
        {
            score = points;
            scoreText.text = points.ToString();
        }

        public long GetScore()
        {
            return score;
        }

        public Font GetGameFont()
        {
            return gameFont;
        }

        public void Hide()
        {
            SetVisible(false);
        }

        public void Show()
        {
            SetVisible(true);
        }

        private void SetVisible(bool isVisible)
        {
            var canvasGroup = GetComponent<CanvasGroup>();
            // Alpha 0 hides the HUD, and blocksRaycasts false lets touches pass through to what
            // lies beneath.
            canvasGroup.alpha = isVisible ? 1f : 0f;
            canvasGroup.blocksRaycasts = isVisible;
        }
    }
}
