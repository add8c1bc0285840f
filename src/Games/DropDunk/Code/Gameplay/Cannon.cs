/*
 * Animates one cannon and fires the selected ball from it. ThrowBall tilts the barrel by a random
 * angle, squashes it and restores it. On completion, Throw spawns a pooled ball at the spawn point
 * with an impulse tied to the same random seed. The ball prefab and barrel sprite follow the game
 * state's change events.
 */
using System.Collections.Generic;
using DG.Tweening;
using H.Common;
using H.Games.DropDunk.Code.Core;
using H.Games.DropDunk.Code.Extensions;
using UnityEngine;

namespace H.Games.DropDunk.Code.Gameplay
{
	public class Cannon : MonoBehaviour
	{
		[SerializeField] private Ball ball;
		private Ball defaultBall;
		[SerializeField] private Transform spawnPoint;
		[SerializeField] private SpriteRenderer cannon;
		private Vector3 initRotation, initScale;
		private int direction;

		[SerializeField] private List<Sprite> cannons;
		
		private void Awake()
		{
			GamestateController.Instance.OnBallChanged += SetBallPrefab;
			GamestateController.Instance.OnPipeChanged += SetPipeSprite;
			HCommon.Game.OnGameplayEnd += StopCannon;
			Initialize();
			SetBallPrefab();
			SetPipeSprite(GamestateController.Instance.Gamestate.CurrentPipeId);
		}

		private void StopCannon()
		{
			// Kill(true) completes the sequence, which runs its OnComplete, so Throw's gameplay
			// check decides whether a ball still leaves.
			throwSequence.Kill(true);
		}

		private void OnDestroy()
		{
			if (GameMaster.Instance != null && !GameController.IsQuitting)
			{
				GamestateController.Instance.OnBallChanged -= SetBallPrefab;
				GamestateController.Instance.OnPipeChanged -= SetPipeSprite;
				HCommon.Game.OnGameplayEnd -= StopCannon;
			}
		}

		private void Initialize()
		{
			initScale = cannon.transform.localScale;
			initRotation = cannon.transform.eulerAngles;
			// Cannons right of x = 0 use -1, mirroring both the tilt and the impulse.
			direction = transform.position.x > 0 ? -1 : 1;
		}

		private void SetPipeSprite(string id)
		{
			var pipe =
				cannons.Find(x => x.name.Contains(id));
			cannon.sprite = pipe ?? cannon.sprite;
		}
		
		private void SetBallPrefab(Ball selectedBall = null)
		{
			if (selectedBall == null)
				selectedBall = GamestateController.Instance.Gamestate.CurrentBall;
			ball = selectedBall ?? defaultBall;
		}

		private Sequence throwSequence;
		
		public void ThrowBall()
		{
			if (!GameMaster.Instance.IsInGameplay)
				return;
			// One seed sets both tilt and force. Seed -1 tilts 20 degrees one way and throws with
			// impulse 3, and seed 1 tilts the other way with impulse 9.
			float seed = Random.Range(-1f, 1f);
			Vector3 smallRotation = initRotation + Vector3.forward * seed * 20 * direction;

			throwSequence = DOTween.Sequence();
			throwSequence.Append(cannon.transform.DORotate(smallRotation, 0.2F, RotateMode.Fast));
			throwSequence.Append(cannon.transform.DOScale(new Vector3(-0.2f, 0.5f), 0.5f).SetRelative());
			throwSequence.Append(cannon.transform.DOScale(initScale, 0.2f).OnComplete(() =>
			{
				Throw(seed);
			}));
		}

		private void Throw(float seed)
		{
			// Rechecked because the sequence lasts 0.9 s and gameplay may have ended meanwhile.
			if (!GameMaster.Instance.IsInGameplay)
				return;
			Sound.Instance.PlaySound(SoundType.Shot);
			var ballClone = ObjectPool.Instance.Spawn<Rigidbody2D>(ball.gameObject);
			ballClone.gameObject.Activate();
			ballClone.transform.position = spawnPoint.position;
			ballClone.transform.rotation = spawnPoint.rotation;
			ballClone.AddForce(direction * ballClone.transform.right * (6 + (seed * 3)), ForceMode2D.Impulse);
		}
	}
}
