/*
 * Runs the throwing schedule from the first drag during gameplay. Spawn loops forever through
 * difficulty levels. Each level runs its Waves, and each wave throws a random-sized burst from
 * random cannons, Frequency seconds apart, while a coin spawner runs for the same span. A
 * BreakBetweenWaves pause follows each wave. The index then advances, and the last level repeats
 * indefinitely. StopCannon clears the flag so a later drag can restart it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using H.Common;
using H.Games.DropDunk.Code.Core;
using UnityEngine;

namespace H.Games.DropDunk.Code.Gameplay
{
	public class BallSpawner : MonoBehaviour
	{
		[SerializeField] private List<Cannon> cannons = new List<Cannon>();

		private List<DifficultyConfig> difficultyConfig =>
			GameMaster.Instance.GameDifficultyConfig.difficultyConfig;

		private int difficultyIndex;
		public DifficultyConfig CurrentDifficulty => difficultyConfig[difficultyIndex];

		private bool fire;
		private Coroutine spawnCoroutine;
		private Coroutine coinsCoroutine;

		DifficultyConfig fakeConfig = new DifficultyConfig();

		private void Awake()
		{
			var touchController = TouchController.Instance;
			touchController.OnDrag += SpawnBalls;
		}

		private void OnDestroy()
		{
			if (GameController.IsQuitting)
				return;
			var touchController = TouchController.Instance;
			touchController.OnDrag -= SpawnBalls;
		}
		
		public void SpawnBalls()
		{
			if (!fire && GameMaster.Instance.IsInGameplay)
			{
				spawnCoroutine = StartCoroutine(Spawn());
				fire = true;
			}
		}

		public void StopCannon()
		{
			fire = false;
			StopCoroutine(spawnCoroutine);
			StopCoroutine(coinsCoroutine);
		}

		private IEnumerator Spawn()
		{
			while (true)
			{
				float time = CurrentDifficulty.Frequency;
				for (int wave = 0;
					wave < CurrentDifficulty.Waves;
					wave++)
				{
					if (ConsoleParameters.TestMode)
						GameMaster.PopupText.ShowText(
							$"{CurrentDifficulty.MinBalls} balls | frequency {CurrentDifficulty.Frequency} ", 20);

					// Integer Random.Range excludes the max, so a burst holds MinBalls to MaxBalls
					// - 1 balls. With Frequency 0.5 and 4 balls, the coin run lasts 2 s, matching
					// the burst.
					var burstSize = UnityEngine.Random.Range(CurrentDifficulty.MinBalls, CurrentDifficulty.MaxBalls);
					var burstTime = time * burstSize;

					coinsCoroutine = StartCoroutine(GameMaster.CoinSpawner.SpawnCoin(burstTime));

					for (int ball = 0;
						ball < burstSize;
						ball++)
					{
						cannons[UnityEngine.Random.Range(0, cannons.Count)].ThrowBall();
						yield return new WaitForSeconds(time);
					}

					StopCoroutine(coinsCoroutine);

					yield return new WaitForSeconds(GameMaster.Instance.GameDifficultyConfig.BreakBetweenWaves);

				}

				if (difficultyIndex < difficultyConfig.Count - 1)
					difficultyIndex++;
			}
		}
	}
}
