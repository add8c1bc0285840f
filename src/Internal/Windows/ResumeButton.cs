/*
 * Resumes play from whichever window holds this button. With fromPause it first resumes the game,
 * then disables its own raycasts so it cannot be clicked again. Inside a WindowPause it resumes
 * and hides that window; inside a WindowStart it starts gameplay and hides that window. The window
 * checks run independently of fromPause.
 */
using H.Common;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
    public class ResumeButton : MonoBehaviour
    {
        public void Resume(bool fromPause)
        {
            // Resumes only when something is subscribed to OnGamePaused.
            if (fromPause  && HCommon.Game.OnGamePaused != null)
            {
                HCommon.Game.ResumeGame();
            }
            
            {
                var graphic = GetComponent<Graphic>();
                if (graphic != null)
                {
                    graphic.raycastTarget = false;
                }
            }

            {
                var windowPause = GetComponentInParent<WindowPause>();
                if (windowPause != null)
                {
                    windowPause.UnblockRaycast();
                    HCommon.Game.ResumeGame();
                    windowPause.Hide();
                }
            }

            {
                var windowStart = GetComponentInParent<WindowStart>();
                if (windowStart == null)
                {
                    // Outside a start window the method ends here, after the pause-window step.
                    return;
                }
                
                windowStart.UnblockRaycast();
                HCommon.Game.GameplayStart();
                windowStart.Hide();
            }
        }
    }
}
