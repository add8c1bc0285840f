/*
 * Fades the tutorial text, image and arrows in when the game continues and out on the first drag
 * during gameplay, each over 0.5 seconds.
 */
using UnityEngine;
using H.Games.DropDunk.Code.Core;
using UnityEngine.UI;
using DG.Tweening;
using H.Common;

namespace H.Games.DropDunk.Code.Gameplay {
    public class Tutorial : MonoBehaviour {

        [SerializeField] private Text tutorialText;
        [SerializeField] private Image tutorialImage;
        [SerializeField] private Image tutorialArrows;
        
        private void Awake() {
            // TouchController's instance must exist by this object's Awake.
            DropDunkSingleton<TouchController>.Instance.OnDrag += HideTutorial;
            HCommon.Game.OnGameContinue += ShowTutorial;
        }

        private void OnDestroy() {

            if (DropDunkSingleton<TouchController>.Instance != null) {
                DropDunkSingleton<TouchController>.Instance.OnDrag -= HideTutorial;
            }
            // Unlike the touch handler, this removal runs without checking for quitting.
            HCommon.Game.OnGameContinue -= ShowTutorial;
        }

        private void ShowTutorial() {
            tutorialText.DOFade(1, 0.5f);
            tutorialImage.DOFade(1, 0.5f);
            tutorialArrows.DOFade(1, 0.5f);
        }

        private void HideTutorial() {
            // Drags made outside gameplay leave the tutorial visible.
            if (DropDunkSingleton<GameMaster>.Instance.IsInGameplay) {
                tutorialText.DOFade(0, 0.5f);
                tutorialImage.DOFade(0, 0.5f);
                tutorialArrows.DOFade(0, 0.5f);
            }
        }
    }
}
