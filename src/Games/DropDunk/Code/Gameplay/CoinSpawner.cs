/*
 * Spawns pooled coins at random points inside a 2D collider's area, after random delays, for as
 * long as a caller runs SpawnCoin as a coroutine. The area's bounds are read once in Awake, so
 * spawnArea must be assigned by then, and later moves of the collider are not picked up.
 */
using H.Games.DropDunk.Code.Core;
using H.Games.DropDunk.Gameplay;
using System.Collections;
using UnityEngine;

namespace H.Games.DropDunk.Code.Gameplay {
    public class CoinSpawner : MonoBehaviour {

        [SerializeField] private GameObject coinPrefab;
        [SerializeField] private Collider2D spawnArea;

        private Bounds bounds;

        private void Awake() {
            DefineBounds();
        }

        private void DefineBounds() {
            bounds = spawnArea.bounds;
        }

        public IEnumerator SpawnCoin(float time) {
            while (true) {
                // With time = 2 each wait falls between 0.5 and 1.5 seconds, so coins appear on
                // average every time/2 seconds.
                yield return new WaitForSeconds(Random.Range(time/4, 3 * time/4));
                Spawn();
            }
        }

        private void Spawn() {
            Coin coin = DropDunkSingleton<ObjectPool>.Instance.Spawn<Coin>(coinPrefab);
            coin.transform.position = RandomPosition();
        }

        private Vector2 RandomPosition() {
            float x = Random.Range(bounds.min.x, bounds.max.x);
            float y = Random.Range(bounds.min.y, bounds.max.y);
            return new Vector2(x, y);
        }
    }
}
