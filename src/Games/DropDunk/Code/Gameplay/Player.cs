/*
 * Moves the player horizontally toward the drag point, within screen margins, while gameplay is
 * active. It also swaps the sprite when the selected player id changes and shows pooled bounce
 * particles. Game-event subscriptions made in Awake toggle isPlaying: start and continue enable
 * it, pause sets it from the pause state, and StopMove clears it. OnDestroy removes the same
 * handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using H.Games.DropDunk.Code.Core;
using H.Common;
using DG.Tweening;

namespace H.Games.DropDunk.Code.Gameplay {
    public class Player : MonoBehaviour {

        [SerializeField] private GameObject bounceParticle;
        [SerializeField] private SpriteRenderer playerSprite;
        [SerializeField] private List<Sprite> customizationSprites;

        private bool isPlaying;
        private float margin;

        private void Awake() {
            Initialize();
            AddEventsListeners();
        }

        private void OnDestroy() {
            RemoveEventsListeners();
        }

        private void Initialize() {
            // Half the player's width is subtracted so its edge, not its center, stops at the
            // limit.
            margin = CameraManager.DEFAULT_WIDTH - transform.localScale.x / 2;
            ChangePlayerSprite(DropDunkSingleton<GamestateController>.Instance.Gamestate.CurrentPlayerId);
        }

        private void AddEventsListeners() {
            HCommon.Game.OnGameplayStart += CaptureMove;
            HCommon.Game.OnGameContinue += ResetPlayerPosition;
            HCommon.Game.OnGamePaused += PauseMove;
            DropDunkSingleton<TouchController>.Instance.OnDrag += OnDrag;
            DropDunkSingleton<GamestateController>.Instance.OnPlayerChanged += ChangePlayerSprite;
        }

        private void ResetPlayerPosition() {
            var position = transform.position;
            position.x = 0;
            transform.position = position;
            CaptureMove();
        }

        private void ChangePlayerSprite(string id) {
            // Picks the first sprite whose name contains the id; if none matches, the current
            // sprite stays.
            Sprite sprite = customizationSprites.Find(x => x.name.Contains(id));
            if (sprite != null) {
                playerSprite.sprite = sprite;
            }
        }

        private void RemoveEventsListeners() {
            // The singletons are checked first because they may already be gone when the player is
            // destroyed.
            if (DropDunkSingleton<TouchController>.Instance != null) {
                DropDunkSingleton<TouchController>.Instance.OnDrag -= OnDrag;
            }
            if (DropDunkSingleton<GamestateController>.Instance != null) {
                DropDunkSingleton<GamestateController>.Instance.OnPlayerChanged -= ChangePlayerSprite;
            }
            // HCommon.Game handlers are left attached while GameController.IsQuitting is set.
            if (!GameController.IsQuitting) {
                HCommon.Game.OnGameplayStart -= CaptureMove;
                HCommon.Game.OnGamePaused -= PauseMove;
                HCommon.Game.OnGameContinue -= ResetPlayerPosition;
            }
        }

        public void CaptureMove() {
            isPlaying = true;
        }

        private void PauseMove(PauseState state) {
            isPlaying = !state.isGamePaused;
        }

        public void StopMove() {
            isPlaying = false;
        }

        private void OnDrag() {
            if (!isPlaying) {
                return;
            }
            MovePlayer();
        }

        private void MovePlayer() {
            // Only the x of the mouse's world position is used; y and z of the player are kept.
            Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, GameMaster.CamerDepth));
            position.x = Mathf.Clamp(position.x, -margin, margin);
            // Each drag event starts a new 0.05 s tween toward the clamped x, with OutBack easing.
            transform.DOMoveX(position.x, 0.05f).SetEase(Ease.OutBack);
        }

        public void ShowHit(Vector3 position) {
            GameObject obj = DropDunkSingleton<ObjectPool>.Instance.Spawn<GameObject>(bounceParticle);
            // Parenting makes the particle follow the player after it spawns.
            obj.transform.parent = transform;
            obj.transform.position = position;
            obj.transform.localScale = Vector3.one;
        }
    }
}
