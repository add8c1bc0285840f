/*
 * Plays score feedback for one hoop. Ball calls Score with its grade. PERFECT adds 2 points with
 * the perfect particle, flash and sound, and any other grade adds 1 with the regular set. Both
 * shake the net. The perfect particle takes the selected ball's PerfectColor and is retinted
 * whenever the ball changes.
 */
using DG.Tweening;
using H.Common;
using H.Games.DropDunk.Code.Core;
using H.Games.DropDunk.Code.Extensions;
using UnityEngine;

namespace H.Games.DropDunk.Code.Gameplay
{
	public class Basket : MonoBehaviour
	{
		[Header("Score effects")]
		[SerializeField] private GameObject scoreParticle;
		[SerializeField] private ParticleSystem perfectParticle;
		[SerializeField] private ParticleSystem bestScoreParticle;

		[Header("References")]
		[SerializeField] private TextMesh textMesh;
		[SerializeField] private AreaEffector2D effector;
		[SerializeField] private Transform net;
		
		private Sequence netSequence;
		private bool isLeft;

		private void Awake()
		{
			GamestateController.Instance.OnBallChanged += SetParticleColor;
			GameMaster.Instance.OnNewBestScore += ShowBestParticle;
			SetParticleColor();
			// Baskets right of x = 0 zero the score particle angle and effector force angle and
			// mirror the label's x scale. ShowBestParticle mirrors its burst the same way.
			isLeft = transform.position.x < 0;
			if (!isLeft)
			{
				scoreParticle.transform.localEulerAngles = Vector3.zero;
				effector.forceAngle = 0;
				Vector3 lScale = textMesh.transform.localScale;
				lScale.x *= -1;
				textMesh.transform.localScale = lScale;
			}
		}

		private void ShowBestParticle()
		{
			var particle = SpawnParticle(bestScoreParticle.gameObject);
			if (!isLeft)
			{
				Vector3 lScale = particle.transform.localScale;
				lScale.x *= -1;
				particle.transform.localScale = lScale;
			}
		}

		private void OnDestroy()
		{
			if (GameMaster.Instance != null && !GameController.IsQuitting)
			{
				GamestateController.Instance.OnBallChanged -= SetParticleColor;
				GameMaster.Instance.OnNewBestScore -= ShowBestParticle;
			}
		}

		public void SetParticleColor(Ball currentBall = null)
		{
			// With no argument, the ball currently selected in the game state supplies the color.
			if (currentBall == null)
				currentBall = GamestateController.Instance.Gamestate.CurrentBall;
			SetColorOverLifetime(currentBall, perfectParticle);
		}

		private void SetColorOverLifetime(Ball currentBall, ParticleSystem particle)
		{
			ParticleSystem.ColorOverLifetimeModule particleColor = particle.colorOverLifetime;
			particleColor.color = currentBall.PerfectColor;
		}

		public void Score(ScoreType scoreType)
		{
			if (scoreType == ScoreType.PERFECT)
			{
				ShowScoreLabel(2);
				SpawnParticle(perfectParticle.gameObject);
				BackgroundController.Instance.FlashPerfect();
				Sound.Instance.PlaySound(SoundType.ScorePerfect);
			}
			else
			{
				ShowScoreLabel(1);
				SpawnParticle(scoreParticle);
				BackgroundController.Instance.FlashScore();
				Sound.Instance.PlaySound(SoundType.Score);
			}
			ShakeNet();
		}

		private void ShowScoreLabel(int value)
		{
			// Toggling the label off and on re-triggers whatever runs when it is enabled, even
			// while a previous label still shows.
			textMesh.gameObject.Deactivate();
			textMesh.text = "+" + value;
			textMesh.gameObject.Activate();
			GameMaster.Instance.Score(value);
		}

		private GameObject SpawnParticle(GameObject particle)
		{
			var particleGo = ObjectPool.Instance.Spawn<GameObject>(particle);
			particleGo.transform.position = transform.position;
			return particleGo;
		}

		private void ShakeNet()
		{
			// Completing the previous sequence first settles the net at the end of its shake, so
			// the new relative shakes start from there instead of stacking.
			netSequence.Kill(true);
			netSequence = DOTween.Sequence();
			netSequence.Append(net.DOShakeRotation(1f, Vector3.forward * 10).SetRelative());
			netSequence.Join(net.DOShakeScale(1f, Vector3.up * 0.1f).SetRelative());
		}
	}
}
