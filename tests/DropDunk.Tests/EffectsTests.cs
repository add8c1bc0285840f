/*
 * Checks the background flash. FlashScore moves both colours of the background material away from
 * their starting values, and when the flash ends it puts them back exactly. Both materials get
 * distinct colours so any blend shows. Time.timeScale is 0, yet the colours still change, so the
 * flash must not depend on scaled time.
 */
using H.Games.DropDunk.Code.Core;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace DropDunk.Tests
{
    public class EffectsTests
    {
        [Fact]
        public void BackgroundFlashChangesBothColoursAndEndsOnTheStartingOnes()
        {
            TestWorld.Reset();
            var background = Resources.Load<Material>("Materials/Background");
            background.SetColor("_Color1", Color.black);
            background.SetColor("_Color2", Color.clear);
            var flash = Resources.Load<Material>("Materials/Flash");
            flash.SetColor("_Color1", Color.white);
            flash.SetColor("_Color2", new Color(1f, 0f, 0f));
            var controller = new GameObject("Background").AddComponent<BackgroundController>();
            Host.Set(controller, "defaultMaterial", background);
            Host.Set(controller, "flashMaterial", flash);
            Time.timeScale = 0f;

            controller.FlashScore();
            // At 0.15 s the flash is still running; by 0.4 s in total both colours are back to
            // black and clear.
            Host.Run(0.15f);
            Assert.NotEqual(Color.black, background.GetColor("_Color1"));
            Assert.NotEqual(Color.clear, background.GetColor("_Color2"));

            Host.Run(0.25f);
            Assert.Equal(Color.black, background.GetColor("_Color1"));
            Assert.Equal(Color.clear, background.GetColor("_Color2"));
        }
    }
}
