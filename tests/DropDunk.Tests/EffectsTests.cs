using H.Common.Utils;
using H.Framework.RetentionBonus;
using H.Games.DropDunk.Code.Core;
using H.Internal.Windows.Animations;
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
            Host.Run(0.15f);
            Assert.NotEqual(Color.black, background.GetColor("_Color1"));
            Assert.NotEqual(Color.clear, background.GetColor("_Color2"));

            Host.Run(0.25f);
            Assert.Equal(Color.black, background.GetColor("_Color1"));
            Assert.Equal(Color.clear, background.GetColor("_Color2"));
        }

        [Fact]
        public void FadeInOutCanvasGroupFadesInOverItsDurationAndDrivesTheAnimator()
        {
            TestWorld.Reset();
            var go = new GameObject("Promo");
            var group = go.AddComponent<CanvasGroup>();
            group.alpha = 0f;
            var animator = go.AddComponent<Animator>();
            var fade = go.AddComponent<FadeInOutCanvasGroup>();
            Host.Set(fade, "canvasGroup", group);
            Host.Set(fade, "animator", animator);
            Host.Set(fade, "showDuration", 0.5f);
            var shown = false;
            fade.onButtonStatusChanged += status => shown = status;

            fade.ShowGroup(false, true);
            Host.Run(0.25f);
            Assert.InRange(group.alpha, 0.1f, 0.95f);
            Host.Run(0.3f);
            Assert.Equal(1f, group.alpha);
            Assert.Empty(animator.triggers);
            Assert.True(animator.bools["idleShakeEnabled"]);
            Assert.True(shown);

            fade.ShowGroup(true, false);
            Assert.Contains("slideInAnim", animator.triggers);
            Assert.False(animator.bools["idleShakeEnabled"]);
        }

        [Fact]
        public void RetentionServiceCountsFromTheTimerStartAndKeepsItAcrossRuns()
        {
            var folder = TestWorld.Reset();
            PlayerPrefs.SetInt("timeBonusStamp_key", (int)DateTimeHelper.TimestampSeconds() - 100);
            var service = new GameObject("Retention").AddComponent<RetentionBonusService>();
            service.StartGiftTimer(false);
            Assert.InRange(service.GetTimePassed(), 99, 102);

            service.StartGiftTimer(true);
            Assert.InRange(service.GetTimePassed(), 0, 2);

            TestWorld.Reset(folder: folder);
            PlayerPrefs.SetInt("timeBonusStamp_key", PlayerPrefs.GetInt("timeBonusStamp_key") - 50);
            var nextRun = new GameObject("Retention").AddComponent<RetentionBonusService>();
            nextRun.StartGiftTimer(false);
            Assert.InRange(nextRun.GetTimePassed(), 49, 53);
        }
    }
}
