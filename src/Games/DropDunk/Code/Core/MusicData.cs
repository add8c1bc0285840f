/*
 * Serializable settings for one music track: clip, volume, base pitch, pitch jitter and crossfade
 * duration. Sound reads them when it sets up and crossfades its music sources.
 */
using System;
using UnityEngine;

namespace H.Games.DropDunk.Code.Core
{
    [Serializable]
    public class MusicData
    {
        [SerializeField] private AudioClip clip;
        [SerializeField] private float volume = 0.5f;

        [SerializeField] private float defaultPitch = 1f;
        [SerializeField] private float pitchRandomizationValue = 0.2f;
        [SerializeField] private float fadeTime = .5f;

        public AudioClip Clip => clip;

        public float Volume      => volume;

        public float RandomizedPitch
        {
            // Example: with a default of 1 and a randomization value of 0.2, this gives a pitch
            // between 0.8 and 1.2, and a new one on each read.
            get { return defaultPitch + UnityEngine.Random.Range(-pitchRandomizationValue, pitchRandomizationValue); }
        }

        public float DefaultPitch
        {
            get => defaultPitch;
        }

        public float FadeTime
        {
            get => fadeTime;
        }
    }
}
