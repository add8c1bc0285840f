/*
 * Checks two core helpers on their own: the object pool's reuse of despawned clones and the sound
 * data's choice of clips. Each test first calls TestWorld.Reset so no objects or assets carry over
 * from an earlier test. The pool test registers its prefab with the host before spawning. The
 * sound test sets the private clip list and pool type through Host.Set, since they are not public.
 */
using System.Collections.Generic;
using H.Games.DropDunk.Code.Core;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace DropDunk.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Minimal pooled component that counts its Refresh calls, so the test can see how often
        /// the pool refreshed one instance.
        /// </summary>
        private class PoolProbe : MonoBehaviour, IPoolObject
        {
            public int refreshed;

            public void Refresh() => refreshed++;
        }

        [Fact]
        public void ObjectPoolHandsBackADespawnedCloneOfTheSamePrefabAndRefreshesIt()
        {
            TestWorld.Reset();
            var pool = new GameObject("Pool").AddComponent<ObjectPool>();
            var prefab = new GameObject("Coin");
            prefab.AddComponent<PoolProbe>();
            Host.RegisterAsset("Coin", prefab);

            var first = pool.Spawn<PoolProbe>(prefab);
            pool.Despawn(first.gameObject);
            Assert.False(first.gameObject.activeSelf);

            var again = pool.Spawn<PoolProbe>(prefab);
            var other = pool.Spawn<PoolProbe>(prefab);

            // A spawn after a despawn returns the same instance, active again and keeping its
            // clone name; refreshed is 2 because Refresh ran on the first spawn and again on
            // reuse.
            Assert.Same(first, again);
            Assert.Equal("Coin(Clone)", again.name);
            Assert.True(again.gameObject.activeSelf);
            Assert.Equal(2, again.refreshed);
            Assert.NotSame(again, other);
            // A new clone is parented under the pool's own transform.
            Assert.Same(pool.transform, other.transform.parent);
        }

        [Fact]
        public void SoundDataPlaysItsClipsInOrderOrRandomlyWithoutRepeatingOne()
        {
            TestWorld.Reset();
            var clips = new List<AudioClip>();
            foreach (var name in new[] { "a", "b", "c", "d" })
            {
                clips.Add(Resources.Load<AudioClip>("Sounds/" + name));
            }

            var ordered = new SoundData();
            Host.Set(ordered, "clips", clips);
            var played = new List<string>();
            for (var i = 0; i < 5; i++)
            {
                played.Add(ordered.GetNextClip().name);
            }

            // Ordered mode walks the four clips and wraps around, so the fifth call returns a
            // again.
            Assert.Equal(new[] { "a", "b", "c", "d", "a" }, played);

            var random = new SoundData();
            Host.Set(random, "clips", clips);
            Host.Set(random, "poolType", PoolType.Random);
            var last = random.GetNextClip();
            // Random mode is drawn 50 times, and each draw must differ from the one before it.
            for (var i = 0; i < 50; i++)
            {
                var next = random.GetNextClip();
                Assert.NotSame(last, next);
                last = next;
            }
        }
    }
}
