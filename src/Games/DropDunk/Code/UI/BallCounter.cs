/*
 * Shows the remaining-ball icons. All icons flash to the active color on start and on continue.
 * The icon at the index sent by OnBallMissed fades to the inactive color and grows. The tweens use
 * unscaled time, so they run while the game is paused.
 */
using System.Collections.Generic;
using DG.Tweening;
using H.Common;
using H.Games.DropDunk.Code.Core;
using H.Games.DropDunk.Code.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace H.Games.DropDunk.Code.UI
{
	public class BallCounter : MonoBehaviour
	{
		[SerializeField] private List<Image> balls;
		[SerializeField] private Color activeColor;
		[SerializeField] private Color inactiveColor;

		private void Awake()
		{
			HCommon.Game.OnGameContinue += ShowAllBalls;
			GameMaster.Instance.OnBallMissed += HideBall;
			ShowAllBalls();
		}

		private void ShowAllBalls()
		{
			for (int i = 0; i < balls.Count; i++)
				ShowBall(i);
		}

		private void ShowBall(int index)
		{
			balls[index].color = inactiveColor;
			balls[index].gameObject.Activate();
			balls[index].DOColor(activeColor, 1).SetEase(Ease.Flash, 3, -1).SetUpdate(true);
		}

		private void HideBall(int index)
		{
			// Indices outside the list are ignored.
			if (index < 0 || index >= balls.Count)
				return;

			Image image = balls[index];

			if (image == null)
				return;
			
			image.DOColor(inactiveColor, 0.5f).SetEase(Ease.Flash, 3, -1).SetUpdate(true);
			// SetRelative adds 0.1 to each scale axis rather than setting it to 0.1.
			image.transform.DOScale(0.1f, 0.5f).SetRelative().SetEase(Ease.Flash, 2, -1).SetUpdate(true);
		}

		private void OnDestroy()
		{
			if (GameMaster.Instance != null)
				GameMaster.Instance.OnBallMissed -= HideBall;
			
			HCommon.Game.OnGameContinue -= ShowAllBalls;
			HCommon.Game.OnGameplayStart -= ShowAllBalls;
		}
	}
}
