/*
 * Fading window that, each time it is shown, creates one button per built-in avatar of the hub
 * config, names it after the avatar and passes it the current avatar's sprite.
 */
using UnityEngine;

namespace H.Internal.Windows
{
    public class WindowAvatars : WindowFade
    {
        [SerializeField] private AvatarButton avatarButtonPrefab;
        [SerializeField] private Transform buttonsParent;

        protected override void OnShow()
        {
            base.OnShow();
            bool isBuildIn;
            // download false: a picture-URL avatar missing from the memory cache does not start a
            // download here.
            var currentSprite = HInternal.Avatars.GetSprite(HInternal.Avatars.CurrentAvatar, out isBuildIn, false);
            foreach (var avatar in HInternal.Config.GetHubConfig().BuildInAvatars)
            {
                var button = Instantiate(avatarButtonPrefab, buttonsParent);
                button.name = avatar;
                button.Prepare(avatar, currentSprite);
            }
        }
    }
}
