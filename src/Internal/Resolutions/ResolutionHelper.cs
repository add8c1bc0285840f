using UnityEngine;

namespace H.Internal.Resolutions
{
    public static class ResolutionHelper
    {
        private const float MIN_NORMAL_RATIO = .528f;
        private const float MINIMIZED_SCALE_FACTOR = .90f;

        public static bool IsUnderMinimalResolution()
        {
            var ratio = (float)Screen.width / Screen.height;
            return ratio < MIN_NORMAL_RATIO;
        }

        // identity scaling, return vector with (1, 1, 1) for normal layout or (.9f, .9f, 1)
        // for minimized. Use it for Rect Transfrom scale for UI items (like Cross Promo) to properly scale it
        public static Vector3 GetCurrentIdentityScalingVector()
        {
            if(IsUnderMinimalResolution())
            {
                return new Vector3(MINIMIZED_SCALE_FACTOR, MINIMIZED_SCALE_FACTOR, 1);
            }

            return Vector3.one;
        }
    }
}
