/*
 * Plays sound effects through a pool of up to eight AudioSources on this GameObject, handed out
 * round-robin.
 */
using System.Collections.Generic;
using UnityEngine;

namespace H.Common
{
    public class AudioModule : MonoBehaviour
    {
        private const int SOURCES_COUNT = 8;
        private const string SOUNDS_PATH = "Sounds/";

        private readonly List<AudioSource> sources = new List<AudioSource>();
        private int nextSource;

        public AudioSource PlaySFX(SFXType type)
        {
            return PlaySFX(Resources.Load<AudioClip>(SOUNDS_PATH + type));
        }

        public AudioSource PlaySFX(AudioClip clip, float volume = 1f)
        {
            // The pool grows by one per call until it holds eight, so nextSource always indexes an
            // existing source; the ninth call reuses source 0, cutting off whatever it was
            // playing.
            if (sources.Count < SOURCES_COUNT)
            {
                sources.Add(gameObject.AddComponent<AudioSource>());
            }

            var source = sources[nextSource];
            nextSource = (nextSource + 1) % SOURCES_COUNT;
            source.clip = clip;
            source.volume = volume;
            source.pitch = 1f;
            source.Play();
            return source;
        }
    }
}
