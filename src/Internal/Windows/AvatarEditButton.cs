/*
 * Button handler that opens the avatars window through HInternal.Windows.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace H.Internal.Windows
{
    public class AvatarEditButton : MonoBehaviour
    {        
        [UsedImplicitly]
        public void OpenAvatarsWindow()
        {
            HInternal.Windows.OpenAvatars();
        }
    }
}
