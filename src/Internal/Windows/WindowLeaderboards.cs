using Backend;
using DG.Tweening;
using H.Common;
using H.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
    /// <summary>
    /// The leaderboard of the current game: its name and the player's best score. Switching to another game slides the
    /// window out to one side; closing it sets the game of the first leaderboard window back.
    /// </summary>
    public class WindowLeaderboards : WindowFade
    {
        private const float SLIDE_TIME = 0.25f;

        private static string gameToRestore;

        [SerializeField] private Text gameNameText;
        [SerializeField] private Text bestScoreText;

        private int hideDirection;

        protected override void OnShow()
        {
            base.OnShow();
            var gameName = HCommon.Config.GetGameConfig().GameName;
            if (gameToRestore == null)
            {
                gameToRestore = gameName;
            }

            gameNameText.text = gameName;
            bestScoreText.text = LeaderboardServer.GetBestScore(gameName, HFramework.Auth.CurrentUser.UId).ToString();
        }

        public void SetHideToLeft()
        {
            hideDirection = -1;
        }

        public void SetHideToRight()
        {
            hideDirection = 1;
        }

        protected override void OnHide()
        {
            if (hideDirection == 0)
            {
                HCommon.Config.SetupGameConfig(gameToRestore);
                gameToRestore = null;
            }
        }

        protected override void Close()
        {
            if (hideDirection == 0)
            {
                base.Close();
                return;
            }

            var rectTransform = (RectTransform)transform;
            rectTransform.DOAnchorPos(new Vector2(hideDirection * Screen.width, 0f), SLIDE_TIME, false)
                .SetUpdate(true)
                .OnComplete(() => Destroy(gameObject));
        }
    }
}
