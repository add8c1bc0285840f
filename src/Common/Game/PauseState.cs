/*
 * Pause payload for OnGamePaused: isGamePaused is true from PauseGame and false from ResumeGame.
 */
namespace H.Common
{
    public struct PauseState
    {
        public bool isGamePaused;
    }
}
