/*
 * Raises the main orthographic camera's size on screens narrower than 9:16, so the default visible
 * width is kept.
 */
using UnityEngine;

namespace H.Games.DropDunk.Code.Core
{
    public class CameraManager : MonoBehaviour
    {
        public const float DEFAULT_SIZE = 10f;
        public const float DEFAULT_RATIO = 0.5625f;
        public const float DEFAULT_WIDTH = DEFAULT_SIZE * DEFAULT_RATIO;

        private void Awake()
        {
            Vector3 cameraPos = Camera.main.transform.position;
            if (Camera.main.aspect < DEFAULT_RATIO)
            {
                // For example, an aspect of 0.5 gives 5.625 / 0.5 = 11.25, up from the default 10.
                Camera.main.orthographicSize = DEFAULT_WIDTH / Camera.main.aspect;
            }
        }
    }
}
