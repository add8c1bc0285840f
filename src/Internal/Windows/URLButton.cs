/*
 * Button that shows a sprite and opens a URL: Setup stores the link and the click callback and
 * runs onShown right away, and OnClick runs the callback before opening the link.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace H.Internal.Windows
{
    public class URLButton : MonoBehaviour
    {
        [SerializeField] private Image image;

        private string url;
        private UnityAction onClick;

        public void Setup(string url, Sprite sprite, UnityAction onShown, UnityAction onClick)
        {
            this.url = url;
            this.onClick = onClick;
            image.sprite = sprite;
            if (onShown != null)
            {
                onShown();
            }
        }

        [UsedImplicitly]
        public void OnClick()
        {
            if (onClick != null)
            {
                onClick();
            }

            // The link opens even when no callback is set.
            Application.OpenURL(url);
        }
    }
}
