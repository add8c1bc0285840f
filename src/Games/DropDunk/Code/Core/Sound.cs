/*
 * Plays game audio. Two music sources, menu and gameplay, are crossfaded with DOTween. Awake
 * starts menu music. Gameplay start and unpausing during gameplay switch to the gameplay track,
 * and any other pause change switches back to menu music. One-shot effects are looked up by
 * SoundType in the serialized list and played through HCommon.Audio with each entry's volume and
 * randomized pitch.
 */
using System.Collections.Generic;
using DG.Tweening;
using H.Common;
using H.Games.DropDunk.Code.Extensions;
using UnityEngine;

namespace H.Games.DropDunk.Code.Core
{
    public class Sound : DropDunkSingleton<Sound>
    {
        [Header("Menu Music Settings")]
        [SerializeField] private MusicData menuMusicData;
        [SerializeField] private AudioSource menuMusicSource;
        
        [Header("Gameplay Music Settings")]
        [SerializeField] private MusicData gameplayMusicData;
        [SerializeField] private AudioSource gameplayMusicSource;
        
        [Header("Events Audio Clips")]
        [SerializeField] private List<SoundData> sounds;

        private void Awake()
        {
            // Both sources are configured before PlayMenuMusic, because the crossfade expects both
            // to already have clip, volume and pitch set.
            SetMusicClip(menuMusicSource, menuMusicData);
            SetMusicClip(gameplayMusicSource, gameplayMusicData);
            PlayMenuMusic();
            HCommon.Game.OnGameplayStart += PlayGameplayMusic;
            HCommon.Game.OnGamePaused += OnPause;
        }

        private void SetMusicClip(AudioSource audioSource, MusicData musicData)
        {
            // A missing clip silences the source and deactivates its object instead of assigning
            // null.
            if (musicData.Clip == null)
            {
                audioSource.volume = 0;
                audioSource.gameObject.Deactivate();
                return;
            }
                
            audioSource.gameObject.Activate();
            audioSource.clip = musicData.Clip;
            audioSource.volume = musicData.Volume;
            audioSource.pitch = musicData.RandomizedPitch;
            
        }

        private void OnDestroy()
        {
            // Skips unsubscribing while the application quits.
            if (GameController.IsQuitting)
                return;
            HCommon.Game.OnGameplayStart -= PlayGameplayMusic;
            HCommon.Game.OnGamePaused -= OnPause;
        }

        /// <summary>
        /// Gameplay music resumes only when unpausing while GameMaster reports gameplay; pausing,
        /// or unpausing outside gameplay, brings back the menu track.
        /// </summary>
        private void OnPause(PauseState pauseState)
        {
            if (!pauseState.isGamePaused && GameMaster.Instance.IsInGameplay)
            {
                PlayGameplayMusic();
                return;
            }
            PlayMenuMusic();
        }

        public void PlayMenuMusic()
        {
            TweenAudioSources(gameplayMusicSource, menuMusicSource, menuMusicData);
        }
        
        public void PlayGameplayMusic()
        {
            TweenAudioSources(menuMusicSource, gameplayMusicSource, gameplayMusicData);
        }

        /// <summary>
        /// Kills any running fades on both sources so that a new crossfade does not compete with an
        /// old one. The outgoing source fades to 0 and is then paused, not stopped, so it can
        /// continue from its position later. SetUpdate(true) runs both fades on unscaled time, so
        /// they still progress while GameMaster has set timeScale to 0 for pause.
        /// </summary>
        private void TweenAudioSources(AudioSource startingSoruce, AudioSource targetSource, MusicData targetMusicData)
        {
            startingSoruce.DOKill();
            targetSource.DOKill();
            
            targetSource.pitch = targetMusicData.RandomizedPitch;
            targetSource.Play();
            
            startingSoruce.DOFade(0, targetMusicData.FadeTime)
                .OnComplete(startingSoruce.Pause)
                .SetUpdate(true);
            
            targetSource.DOFade(targetMusicData.Volume, targetMusicData.FadeTime)
                .SetUpdate(true);
        }

        /// <summary>
        /// The final true makes the delay ignore the time scale, so it still fires while paused.
        /// </summary>
        public void PlaySoundWithDelay(SoundType type, float delay)
        {
            DOVirtual.DelayedCall(delay, () => { PlaySound(type); }, true);
        }
        
        public void PlaySound(SoundType type)
        {
            // Uses the first entry whose type matches; an unknown type plays nothing.
            var sound = sounds.Find(x => x.Type == type);
            if (sound == null)
                return;
            
            // The pitch is set on the returned source after PlaySFX has been called.
            var audioSource = HCommon.Audio.PlaySFX(sound.GetNextClip(), sound.Volume);
            audioSource.pitch = sound.RandomizedPitch;
        }
    }
}
