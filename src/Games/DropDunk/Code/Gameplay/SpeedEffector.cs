/*
 * Spinning zone that knocks balls sideways toward the screen center with a random impulse. Every
 * time a ball leaves, a new random value sets both the next impulse and a new spin speed. The spin
 * eases to that speed over 0.5 s. The spin coroutine runs for the object's whole life.
 */
using H.Games.DropDunk.Code.Core;
using System.Collections;
using UnityEngine;

namespace H.Games.DropDunk.Code.Gameplay {
    public class SpeedEffector : MonoBehaviour {

        [SerializeField] private Transform spin;

        private const int FORCE_BASE = 5;
        private const int FORCE_DEVIATION = 2;

        private const int SPIN_BASE = 10;
        private const int SPIN_DEVIATION = 5;
        private const int SPIN_DEFAULT = 8;

        private int direction;
        private float speed = SPIN_DEFAULT;
        private float targetSpeed;
        private float currentForce;

        private void Awake() {
            Init();
            StartCoroutine(Spin());
        }

        private void Init() {
            // An effector at positive x pushes left (-1), any other pushes right, so balls are
            // sent toward x = 0.
            direction = transform.position.x > 0 ? -1 : 1;
            speed *= direction;
            ChangeForce();
        }

        private void OnTriggerEnter2D(Collider2D collision) {
            if (collision.gameObject.tag == Tag.Ball) {
                Rigidbody2D rigidbody = collision.GetComponent<Rigidbody2D>();
                // The impulse's sign comes from direction; its size is between 3 and 7.
                rigidbody.AddForce(Vector2.right * currentForce, ForceMode2D.Impulse);
                DropDunkSingleton<Sound>.Instance.PlaySound(SoundType.Shot);
            }
        }

        private void OnTriggerExit2D(Collider2D collision) {
            if (collision.gameObject.tag == Tag.Ball) {
                ChangeForce();
            }
        }

        private void ChangeForce() {
            float sign = UnityEngine.Random.Range(-1f, 1f);
            // sign lies in [-1, 1], so spin magnitude is 5 to 15 and force magnitude 3 to 7; e.g.
            // sign 0.5 gives 12.5 and 6.
            targetSpeed = direction * (SPIN_BASE + SPIN_DEVIATION * sign);
            currentForce = direction * (FORCE_BASE + FORCE_DEVIATION * sign);
            // Each call starts another easing coroutine, and any still running keep lerping speed
            // at the same time.
            StartCoroutine(SmoothChangeSpeed(0.5f));
        }

        private IEnumerator Spin() {
            while (true) {
                // Rotates by speed degrees every frame.
                spin.Rotate(Vector3.forward, speed);
                yield return null;
            }
        }

        private IEnumerator SmoothChangeSpeed(float time) {
            float delta = 0;
            while (delta < time) {
                float step = delta / time;
                // Lerping from the already moved speed makes the change ease out, and the last
                // step is just under 1.
                speed = Mathf.Lerp(speed, targetSpeed, step);
                delta += Time.deltaTime;
                yield return null;
            }
        }
    }
}
