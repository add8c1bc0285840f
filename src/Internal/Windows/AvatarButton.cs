/*
 * One selectable avatar in a list. Prepare loads the sprite for its URL into the AvatarView and
 * shows the frame if that sprite is the current avatar's. Each instance listens for avatar
 * changes, so the frame follows whichever avatar becomes current. SetCurrentAvatar makes this
 * button's URL current and then updates the leaderboard info.
 */
using H.Common;
using H.Internal.Avatars;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
    [RequireComponent(typeof(AvatarView))]
    [RequireComponent(typeof(Button))]
    public class AvatarButton : MonoBehaviour
    {
        /// <summary>
        /// Set by Prepare; SetCurrentAvatar sends this value, so Prepare must run before the button
        /// is used.
        /// </summary>
        private string url;

        [SerializeField]
        private GameObject buttonFrame;

        private void Awake()
        {
            HInternal.Avatars.OnChangeCurrentAvatar += RefreshSelect;
        }

        public void Prepare(string url, Sprite currentAvatarSprite)
        {
            this.url = url;

            var isBuildIn = false;

            var avatarSprite = HInternal.Avatars.GetSprite(url, out isBuildIn, false);

            var avatarView = GetComponent<AvatarView>();
            avatarView.SetSprite(avatarSprite, isBuildIn);

            RefreshSelect(currentAvatarSprite, isBuildIn);
        }

        public void RefreshSelect(Sprite currentAvatarSprite, bool isBuildIn)
        {
            var view = GetComponent<AvatarView>();
            // Selection is a reference comparison: the frame shows only when this view's sprite is
            // the same object as the current avatar's sprite.
            buttonFrame.SetActive(view.GetSprite() == currentAvatarSprite);
        }

        [UsedImplicitly]
        public void SetCurrentAvatar()
        {
            HInternal.Avatars.SetCurrentAvatar(url, false);
            HCommon.Leaderboards.UpdateLeaderboardInfo();
        }

        [UsedImplicitly]
        public void DisableButton()
        {
            var button = GetComponent<Button>();
            button.interactable = false;
        }

        [UsedImplicitly]
        public void EnableButton()
        {
            var button = GetComponent<Button>();
            button.interactable = true;
        }

        private void OnDestroy()
        {
            if (GameController.IsQuitting)
            {
                return;
            }

            // Balances the subscription made in Awake; the removal is skipped while the game is
            // quitting.
            HInternal.Avatars.OnChangeCurrentAvatar -= RefreshSelect;
        }
    }
}
