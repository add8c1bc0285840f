using H.Common;
using H.Common.Utils;
using H.Framework.Utils;
using UnityEngine;
using UnityEngine.Events;

namespace H.Internal.Avatars
{
    /// <summary>The player's avatar: a built-in one (a sprite name of the hub config) or a picture URL; kept in the profile save.</summary>
    public class AvatarsModule : MonoBehaviour
    {
        private const string AVATARS_PATH = "Avatars/";

        public UnityAction<Sprite, bool> OnChangeCurrentAvatar;

        public string CurrentAvatar
        {
            get
            {
                var avatar = HCommon.Save.GetProfile().CurrentAvatar;
                return string.IsNullOrEmpty(avatar) ? HInternal.Config.GetHubConfig().BuildInAvatars[0] : avatar;
            }
        }

        /// <summary>download: a picture URL that is not in the memory cache yet starts downloading into it.</summary>
        public Sprite GetSprite(string url, out bool isBuildIn, bool download)
        {
            isBuildIn = HInternal.Config.GetHubConfig().BuildInAvatars.Contains(url);
            if (isBuildIn)
            {
                return Resources.Load<Sprite>(AVATARS_PATH + url);
            }

            Sprite sprite;
            var cachedSprites = Singleton<CachedSpritesController>.GetInstance();
            if (!cachedSprites.TryGetMemoryCacheSprite(url, out sprite) && download)
            {
                cachedSprites.MemoryCacheSprite(url);
            }

            return sprite;
        }

        public void SetCurrentAvatar(string url, bool localOnly)
        {
            var profile = HCommon.Save.GetProfile();
            profile.CurrentAvatar = url;
            HCommon.Save.SaveProfile(profile, localOnly);

            bool isBuildIn;
            var sprite = GetSprite(url, out isBuildIn, true);
            if (OnChangeCurrentAvatar != null)
            {
                OnChangeCurrentAvatar(sprite, isBuildIn);
            }
        }
    }
}
