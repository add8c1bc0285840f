/*
 * Image subclass that, on every mesh rebuild, finds the bounding box of the vertices' first UV
 * channel. It passes that box to its material as "_UVRanges", laid out as (min u, min v, width,
 * height).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace H.Framework.Windows.Shaders
{
    public class WindowGradientHelper : Image
    {
        public bool shouldRecalculateInEditMode;

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            base.OnPopulateMesh(toFill);
            // Runs after the base mesh is built, so the UVs read back are the ones the Image
            // actually produced.
            CalculateUVRanges(toFill);
        }

        private void CalculateUVRanges(VertexHelper vertexHelper)
        {
            var verts = new List<UIVertex>();
            vertexHelper.GetUIVertexStream(verts);

            // Starts with inverted extremes so the first vertex sets both min and max. With no
            // vertices these starting values are kept.
            var uvRanges = new Vector4(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);

            foreach (UIVertex uiVertex in verts)
            {
                Vector2 uv0 = uiVertex.uv0;

                if (uv0.x < uvRanges.x)
                {
                    uvRanges.x = uv0.x;
                }
                if (uv0.x > uvRanges.z)
                {
                    uvRanges.z = uv0.x;
                }

                if (uv0.y < uvRanges.y)
                {
                    uvRanges.y = uv0.y;
                }
                if (uv0.y > uvRanges.w)
                {
                    uvRanges.w = uv0.y;
                }
            }

            // Turns the maxima into extents: u values spanning 0.25 to 0.75 give x = 0.25 and z =
            // 0.5.
            uvRanges.z -= uvRanges.x;
            uvRanges.w -= uvRanges.y;

            material.SetVector("_UVRanges", uvRanges);
        }
    }
}
