/*
 * Adds three development buttons each time this component is enabled. Two of them flip the static
 * flags in ConsoleParameters, which other code reads; for example, GameMaster.MissedBall returns
 * early while GodMode is set. The third turns collisions between layer 9 and itself on or off.
 */
using H.Common;
using UnityEngine;
using static H.Common.HCommon;

namespace H.Games.DropDunk.Code.Core
{
    public class ConsoleManager : MonoBehaviour
    {
        private static string info;
        private static UnityEngine.Events.UnityAction initGame;
        private static UnityEngine.Events.UnityAction complete;
        private static UnityEngine.Events.UnityAction fail;

        private void OnEnable()
        {
            Development.AddDevelopmentButton("Test Mode",
                () => { ConsoleParameters.TestMode = !ConsoleParameters.TestMode; });
            Development.AddDevelopmentButton("Toggle ball collision", () =>
            {
                // Reads the current ignore flag for the layer 9 pair and writes its inverse, so
                // each press switches between colliding and not colliding.
                Physics2D.IgnoreLayerCollision(9, 9, !Physics2D.GetIgnoreLayerCollision(9, 9));
            });
            Development.AddDevelopmentButton("GOD MODE!", () => { ConsoleParameters.GodMode = !ConsoleParameters.GodMode; });
        }
    }

    public static class ConsoleParameters
    {
        public static bool TestMode;
        public static bool ScalePlayer;
        public static bool GodMode = false;
    }
}
