/*
 * Shows an avatar sprite in an Image and stores whether it is built in; GetSprite reads the sprite
 * back from the Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Avatars
{
    public class AvatarView : MonoBehaviour
    {
        [SerializeField] private Image image;

        private bool isBuildIn;

        public void SetSprite(Sprite sprite, bool isBuildIn)
        {
            image.sprite = sprite;
            this.isBuildIn = isBuildIn;
        }

        public Sprite GetSprite()
        {
            return image.sprite;
        }
    }
}
