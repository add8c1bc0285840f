/*
 * Serializable settings for one sound effect: its type, its clip list, volume, pitch jitter and
 * how the next clip is picked. Sound finds an entry by Type and calls GetNextClip, which walks the
 * list in order or jumps randomly. The position is kept in currentClip between calls.
 */
using System;
using System.Collections.Generic;
using H.Games.DropDunk.Code.Extensions;
using UnityEngine;

namespace H.Games.DropDunk.Code.Core
{
	[Serializable]
	public class SoundData
	{
		[SerializeField] private SoundType type;

		[Header("SFX Properties")]
		[SerializeField] private PoolType poolType;

		[Header("SFX Clips")]
		[SerializeField] private List<AudioClip> clips;

		[SerializeField] private float volume = 0.5f;

		[SerializeField] private float defaultPitch = 1f;
		[SerializeField] private float pitchRandomizationValue = 0.2f;

		/// <summary>
		/// Starts at -1 so the first ordered pick lands on index 0.
		/// </summary>
		private int currentClip = -1;

		public SoundType Type => type;
		public PoolType PoolType => poolType;
		public float Volume => volume;

		public float PitchRandomizationValue => pitchRandomizationValue;

		public float DefaultPitch => defaultPitch;

		public float RandomizedPitch
		{
			get { return defaultPitch + UnityEngine.Random.Range(-pitchRandomizationValue, pitchRandomizationValue); }
		}

		public AudioClip GetNextClip()
		{
			switch (PoolType)
			{
				case PoolType.Ordered:
					return GetNextOrderedClip();
				case PoolType.Random:
					return GetNextRandomClip();
				default:
					// Any PoolType other than Ordered or Random throws.
					throw new System.ComponentModel.InvalidEnumArgumentException();
			}
		}

		private AudioClip GetNextRandomClip()
		{
			if (clips.Count <= 0)
				return null;

			// The integer Random.Range excludes its maximum, so the step is 1 to Count-1 and never
			// repeats the last clip when there are two or more. Example: with 3 clips and current
			// index 2, the step is 1 or 2, giving index 0 or 1. With a single clip the range is
			// (1,1), which returns 1, so the index wraps to 0.
			currentClip = currentClip + UnityEngine.Random.Range(1, clips.Count);
			currentClip = currentClip % clips.Count;
			return clips[currentClip];
		}

		private AudioClip GetNextOrderedClip()
		{
			if (clips.Count <= 0)
				return null;

			// Cycles 0, 1, 2, 0 and so on for three clips.
			currentClip++;
			currentClip = currentClip % clips.Count;
			return clips[currentClip];
		}
	}
}
