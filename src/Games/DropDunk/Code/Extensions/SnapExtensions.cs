/*
 * Moves a transform to line up with an edge or corner of the screen as seen by Camera.main, so a
 * camera tagged MainCamera must exist. Each method builds a screen point in pixels, with the
 * offset measured inward from the named edge. It converts that point with ScreenToWorldPoint and
 * writes back only the axes that edge fixes, always keeping the transform's own z.
 */
using UnityEngine;

namespace H.Games.DropDunk.Code.Extensions
{
    public static class SnapExtensions
    {
        public static void SnapLeft(this Transform transform, float offset = 0.0f)
        {
            // IsDestroyed also catches a transform whose object was destroyed while the reference
            // is still held.
            if(transform == null || transform.IsDestroyed())
                return;

            // The screen point's z is 0, which ScreenToWorldPoint takes as the distance from the
            // camera.
            var position = Camera.main.ScreenToWorldPoint(new Vector3(offset, 0));
            transform.position = new Vector3(position.x, transform.position.y, transform.position.z);
        }

        public static void SnapRight(this Transform transform, float offset = 0.0f)
        {
            if (transform == null || transform.IsDestroyed())
                return;

            // With Screen.width 1080 and offset 40, the point sits at pixel x 1040, 40 pixels in
            // from the right edge.
            var position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - offset, 0));
            transform.position = new Vector3(position.x, transform.position.y, transform.position.z);
        }

        public static void SnapTop(this Transform transform, float offset = 0.0f)
        {
            if (transform == null || transform.IsDestroyed())
                return;

            // Only y is used, so the screen point's x does not matter.
            var position = Camera.main.ScreenToWorldPoint(new Vector3(0f, Screen.height - offset));
            transform.position = new Vector3(transform.position.x, position.y, transform.position.z);
        }

        public static void SnapTopLeft(this Transform transform, Vector2 offset)
        {
            if (transform == null || transform.IsDestroyed())
                return;

            // Offset y is subtracted from the screen height so it measures down from the top:
            // height 1920 and offset (20, 50) give pixel (20, 1870).
            var position = Camera.main.ScreenToWorldPoint(new Vector3(offset.x, Screen.height - offset.y));
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }

        public static void SnapBottomLeft(this Transform transform, Vector2 offset)
        {
            if (transform == null || transform.IsDestroyed())
                return;

            var position = Camera.main.ScreenToWorldPoint(new Vector3(offset.x, offset.y));
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }

        public static void SnapBottomRight(this Transform transform, Vector2 offset)
        {
            if (transform == null || transform.IsDestroyed())
                return;

            var position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - offset.x, offset.y));
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }

        public static void SnapTopRight(this Transform transform, Vector2 offset)
        {
            if (transform == null || transform.IsDestroyed())
                return;

            var position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - offset.x, Screen.height - offset.y));
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }

        public static void SnapBottomCenter(this Transform transform, float offset = 0.0f)
        {
            if (transform == null || transform.IsDestroyed())
                return;

            // Horizontally centred and offset pixels above the bottom; both x and y come from the
            // result.
            var position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2f, offset));
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }
}
