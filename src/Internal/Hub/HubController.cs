/*
 * Initializes DOTween and, once sign-in completes, saves the game wallet after every scene load
 * until this object is destroyed.
 */
using DG.Tweening;
using H.Common;
using H.Common.Utils;
using H.Framework;
using H.Framework.Config;
using H.Framework.PlayerSave;
using H.Framework.Utils;
using UnityEngine;
using UnityEngine.Events;

namespace H.Internal.Hub
{
	public class HubController : MonoBehaviour
	{
		private bool loadingActionIsSet;

		private void Start()
		{
			DOTween.Init();
			HCommon.App.OnSignInCompleted += () =>
			{
				loadingActionIsSet = true;
				HFramework.Scenes.OnSceneLoaded += PrepareWalletSave;
			};
		}
    
		private void PrepareWalletSave(string sceneName)
		{
			var wallet = HCommon.Save.GetGameWallet();
			HCommon.Save.SaveGame(wallet, true);
		}

		private void OnDestroy()
		{
			if(GameController.IsQuitting)
			{
				return;
			}

			// The flag guards the unsubscribe, because PrepareWalletSave is attached only after
			// sign-in has completed.
			if(loadingActionIsSet)
			{
				HFramework.Scenes.OnSceneLoaded -= PrepareWalletSave;
			}
		}

	}
}
