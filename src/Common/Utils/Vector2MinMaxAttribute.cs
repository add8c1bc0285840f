/*
 * A PropertyAttribute that holds min and max limits plus edit-range and debug-value display flags
 * for a field.
 */
using UnityEngine;

namespace H.Common.Utils
{
    public class Vector2MinMaxAttribute : PropertyAttribute
    {
        public float MinLimit;
        public float MaxLimit = 1f; 
        public bool ShowEditRange;

        public bool ShowDebugValues;

        public Vector2MinMaxAttribute(float min, float max)
        {
            this.MinLimit = min;
            this.MaxLimit = max;
        }
    }
}
