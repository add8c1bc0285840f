/*
 * Computes the world-space rectangle an orthographic camera sees, centred on the camera:
 * orthographicSize 5 with aspect 1.6 gives 16 by 10 units and zero depth.
 */
using UnityEngine;

namespace H.Games.DropDunk.Code.Extensions
{
    public static class CameraExtension
    {
        public static Bounds OrthographicBounds(this Camera camera)
        {
            float screenAspect = camera.aspect;
            float cameraHeight = camera.orthographicSize * 2;
            Bounds bounds = new Bounds(camera.transform.position, new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
            return bounds;
        }
    }
}
