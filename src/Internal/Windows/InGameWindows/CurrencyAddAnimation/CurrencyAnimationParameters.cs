/*
 * Asset holding tuning values for the currency-add animation: center text and rotators, flying
 * coins, explosion flash and smoke, audio clips and fade times. The nested serializable classes
 * group these values on the one asset, and ExplodeAnimation reads the explosion group.
 */
using System;
using H.Common.Utils;
using UnityEngine;

namespace H.Internal.Windows.InGameWindows.CurrencyAddAnimation
{
    public class CurrencyAnimationParameters : ScriptableObject
    {
        /// <summary>
        /// Outside the editor this only logs a warning and returns null, so callers must handle a
        /// null result.
        /// </summary>
        public static CurrencyAnimationParameters Create()
        {
            Debug.LogWarning("Cant create parameters outside editor");
            return null;
        }

        public CenterParameters center;
        public CoinsParameters coins;
        public ExplosionParameters explosion;
        
        [Space(10)]
        public AudioClip coinAwardClip;
        public AudioClip explodeCoinsClip;
        public AudioClip coinCollectClip;

        public float fadeInTime = 0.5f;
        public float fadeOutTime = 1f;

        [Serializable]
        public class CenterParameters
        {
            [Serializable]
            public class Text
            {
                public float startScale = 0.2f;
                public float showTime = 0.75f;
                /// <summary>
                /// Default ease is OutElastic, which overshoots the target before settling.
                /// </summary>
                public DG.Tweening.Ease ease = DG.Tweening.Ease.OutElastic;
                public float afterShowDelay = 0.15f;
            }

            public Text text;
            public float rotatorsFadeInTime = 0.5f;
            public float rotatorsFadeOutTime = 1.5f;
        }

        [Serializable]
        public class CoinsParameters
        {
            public float maxDistance = 200f;

            public DG.Tweening.Ease firstPathEase;
            public float firstPathTime = 0.5f;
            public float firstPathMaxDelay = 0.3f;

            public float secondPathMinTime = 0.9f;
            public float secondPathMaxTime = 1f;
            public float secondPathMaxDelay = 1f;
        }

        [Serializable]
        public class ExplosionParameters
        {
            /// <summary>
            /// Marked as a min/max pair constrained to the 0 to 1 range.
            /// </summary>
            [Vector2MinMax(0f, 1f, ShowDebugValues = true)]
            public Vector2 positionPercentX;

            [Vector2MinMax(0f, 1f, ShowDebugValues = true)]
            public Vector2 positionPercentY;

            [Serializable]
            public class FlashParameters
            {
                /// <summary>
                /// In ExplodeAnimation this is the duration of the flash's fade to clear, and
                /// flashColorOutTime is the delay before that fade starts. It has no default, so it
                /// stays 0 unless set on the asset.
                /// </summary>
                public float flashClearTime;
                /// <summary>
                /// The flash grows from zero to this uniform scale over flashScaleTime.
                /// </summary>
                public float flashScale = 2f;

                public float flashScaleTime = 0.1f;
                public float flashColorOutTime = 0.05f;
            }

            [Serializable]
            public class SmokeParameters
            {
                public DG.Tweening.Ease scaleEase;
                public DG.Tweening.Ease disappearEase;

                /// <summary>
                /// Radius of the circle around the explosion center in which each smoke cloud's
                /// drift target is picked.
                /// </summary>
                public float maxShift = 2f;
                public float shiftTime = 0.5f;

                /// <summary>
                /// Shared start delay for each cloud's drift and growth.
                /// </summary>
                public float delay = 0.15f;

                /// <summary>
                /// Each cloud's final scale is drawn uniformly between endMinScale and endMaxScale,
                /// 0.5 to 2 with the defaults.
                /// </summary>
                public float endMinScale = 0.5f;
                public float endMaxScale = 2f;
                public float scaleTime = 0.1f;
                public float disappearTime = 2f;
                /// <summary>
                /// Each cloud's fade to clear starts after a random delay in this range, 0.5 to 0.7
                /// by default.
                /// </summary>
                public float disappearMinDelay = 0.5f;
                public float disappearMaxDelay = 0.7f;
            }

            public FlashParameters flash;
            public SmokeParameters smoke;

            public float explosionInterval = 0.18f;
        }
    }
}
