/*
 * Drives one pooled basketball from throw to despawn. Physics callbacks route by tag. A player hit
 * from below grades accuracy and sets a return velocity toward the basket on the side the ball was
 * moving. Crossing two triggers of one basket downward scores that grade on the basket on the
 * ball's side of x = 0. The ground either counts a miss or just retires the ball. Refresh undoes
 * the per-flight changes, and Hide with DespawnWithDelay returns the ball to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using H.Games.DropDunk.Code.Core;
using H.Games.DropDunk.Code.Extensions;
using UnityEngine;

namespace H.Games.DropDunk.Code.Gameplay
{
	public class Ball : MonoBehaviour, IPoolObject
	{
		/// <summary>
		/// Flight time in seconds that GetBounceVelocity solves for, before the BOUNCE_SCALE
		/// multiplier.
		/// </summary>
		private const float BOUNCE_TIME = 2F;
		private const float BOUNCE_SCALE = 1.97F;
		
		[Header("References")] 
		[SerializeField] private SpriteRenderer skin;
		/// <summary>
		/// Grade of the last player hit; OnBasketHit passes it to Basket.Score.
		/// </summary>
		private ScoreType accuracy;
		private Sprite defaultSkin;

		[Header("Default Ball Effect")] 
		[SerializeField] private ParticleSystem defaultTrail;
		
		[Header("Perfect Ball Effects")] 
		[SerializeField] private ParticleSystem perfectTrail;
		[SerializeField] private Gradient perfectColor;
		[SerializeField] private Sprite perfectSkin;
		public Gradient PerfectColor => perfectColor;
		
		[Header("Other Effects")]
		
		[SerializeField] private ParticleSystem destroyParticle;
		
		private Rigidbody2D rbody;
		public bool IsActive { get; set; }
		
		/// <summary>
		/// Set once a basket counts; blocks further scoring and turns a later ground hit into a
		/// plain deactivation instead of a miss.
		/// </summary>
		private bool scored;
		
		private Coroutine hideCoroutine;

		public void Refresh()
		{
			IsActive = true;
			scored = false;
			// Hide only despawns on layer 9, so a ball moved to layer 8 by a ground hit is not
			// despawned by Hide.
			gameObject.layer = 9;
			rbody.drag = 0;
			rbody.angularDrag = 0;
			HideFireTrail();
			destroyParticle.gameObject.Deactivate();
			defaultTrail.gameObject.Activate();
			skin.gameObject.Activate();
		}

		private void Awake()
		{
			Initialize();
			GameMaster.Instance.OnGameOver += AnimatedHide;
		}

		private void OnEnable()
		{
			if (!GameMaster.Instance.IsInGameplay)
				Hide(true);
		}

		private void OnDestroy()
		{
			if (GameMaster.Instance != null)
				GameMaster.Instance.OnGameOver -= AnimatedHide;
		}

		private void OnTriggerEnter2D(Collider2D collision)
		{
			string tag = collision.gameObject.tag;
			if (tag == Tag.Ground)
				OnGroundHit();

			if (tag == Tag.Basket)
				OnBasketHit(collision);
		}

		private void OnCollisionEnter2D(Collision2D collision)
		{
			string tag = collision.gameObject.tag;
			if (tag == Tag.Player)
				OnPlayerHit(collision);
			
			if (tag == Tag.Basket)
				Sound.Instance.PlaySound(SoundType.BasketHit);
		}
		
		private void OnTriggerExit2D(Collider2D collision)
		{
			if (collision.gameObject.tag == Tag.Environment)
				Hide();
		}

		private void Initialize()
		{
			// Cached before any skin swap so HideFireTrail can restore it.
			defaultSkin = skin.sprite;
			// Setup perfect shot
			ParticleSystem.ColorOverLifetimeModule particleColor = perfectTrail.colorOverLifetime;
			particleColor.color = perfectColor;

			rbody = GetComponent<Rigidbody2D>();
			if (rbody == null)
				Debug.LogWarning("Missing References");
		}

		private void OnPlayerHit(Collision2D collision)
		{
			// Only hits where the player is below the ball bounce it.
			if (collision.transform.position.y > transform.position.y)
				return;

			Sound.Instance.PlaySound(SoundType.PlayerHit);
			GameMaster.Player.ShowHit(collision.contacts[0].point);

			var hitDifference = collision.contacts[0].point.x - collision.transform.position.x;

			// Negative x velocity targets the left basket, so the ball keeps its heading.
			var direction = rbody.velocity.x < 0 ? -1 : 1;
			
			float playerScale = collision.transform.localScale.x;
			accuracy = GetAccuracy(hitDifference, playerScale);
			Vector2 bounceVelocity = GetBounceVelocity(hitDifference, direction, accuracy);
			rbody.velocity = bounceVelocity;
			
			if (accuracy == ScoreType.PERFECT)
			{
				ShowFireTrail();
				ShowAccuracyLabel(accuracy.ToString());
			}
			else
				HideFireTrail();
		}

		/// <summary>
		/// Grades the contact's distance from the player's centre against fractions of the player's
		/// x scale. With scale 1.6, under 0.1 is PERFECT, under 0.2 GREAT, under 0.4 GOOD,
		/// otherwise BAD.
		/// </summary>
		private ScoreType GetAccuracy(float hitDifference, float scale)
		{
			hitDifference = Mathf.Abs(hitDifference);
			if (hitDifference < (scale / 16F))
				return ScoreType.PERFECT;
			if (hitDifference < (scale / 8F)) 
				return ScoreType.GREAT;
			if (hitDifference < (scale / 4F))
				return ScoreType.GOOD;

			return ScoreType.BAD;
		}

		/// <summary>
		/// Projectile solution covering dX and dY in BOUNCE_TIME: vx = dX/T and vy = dY/T + g·T/2.
		/// With T = 2, gravity -9.81 and dY = 3, vy = 1.5 + 9.81 = 11.31 before the 1.97 scale.
		/// </summary>
		private Vector2 GetBounceVelocity(float collideDifference, int direction, ScoreType accuracy)
		{
			var bounceVelocity = new Vector2();
			
			var basketPos = (Vector2) (direction == -1
				? GameMaster.BasketLeft.transform.position
				: GameMaster.BasketRight.transform.position);

			float errorOffset;
			// The aim point shifts by part of the hit offset. With ErrorFactor 0.1 and offset 0.3,
			// non-BAD hits shift by 0.27 and BAD hits by 0.15.
			if (accuracy == ScoreType.BAD)
				errorOffset = (1f - (GameMaster.ErrorFactor*5f)) * collideDifference;
			else
				errorOffset = (1f - GameMaster.ErrorFactor) * collideDifference;

			var dX = Mathf.Abs(basketPos.x - errorOffset - GameMaster.Player.transform.position.x);
			var dY = Mathf.Abs(basketPos.y - GameMaster.Player.transform.position.y);
				
			bounceVelocity.x = direction * dX/ BOUNCE_TIME;
			
			bounceVelocity.y = dY / BOUNCE_TIME + 0.5f * Mathf.Abs(Physics2D.gravity.y) * BOUNCE_TIME;

			return bounceVelocity * BOUNCE_SCALE;
		}

		private void ShowAccuracyLabel(string accuracy)
		{
			GameMaster.PopupText.ShowText(accuracy.ToUpper(), new Vector3(0, -200, 0));
		}

		private void OnGroundHit()
		{
			ChangeBallPhysics();
			
			// Scored balls, and any ball in god or test mode, vanish on landing without counting a
			// miss.
			if (scored || ConsoleParameters.GodMode || ConsoleParameters.TestMode)
			{
				gameObject.Deactivate();
				return;
			}

			Sound.Instance.PlaySound(SoundType.Kill);
			GameMaster.Instance.MissedBall();
			Camera.main.DOShakeRotation(0.2f, 2f, 50);
		}

		private void ChangeBallPhysics()
		{
			gameObject.layer = 8;
			rbody.drag = 0.5f;
			rbody.angularDrag = 0.25f;
		}
		
		private void ShowFireTrail()
		{
			defaultTrail.gameObject.Deactivate();
			perfectTrail.gameObject.Activate();
			skin.sprite = perfectSkin ?? defaultSkin;
		}

		private void HideFireTrail()
		{
			skin.sprite = defaultSkin;
			defaultTrail.gameObject.Activate();
			perfectTrail.gameObject.Deactivate();
		}

		/// <summary>
		/// Positions of basket triggers touched in the current pass.
		/// </summary>
		private List<Vector3> triggers = new List<Vector3>();
		
		private void OnBasketHit(Collider2D collision)
		{
			if (scored || !GameMaster.Instance.IsInGameplay)
				return;
			var triggerPosition = collision.transform.position;
			if (triggers.Count > 0)
			{
				// The list restarts when the same trigger fires again or the new trigger's x has
				// the opposite sign, meaning the other basket.
				if (triggers[0] == triggerPosition || triggers[0].x * triggerPosition.x < 0)
					triggers.Clear();
			}
			
			triggers.Add(triggerPosition);
			if (triggers.Count != 2)
				return;
			// The second trigger must be lower than the first, so only a downward pass scores.
			if (triggers[1].y > triggers[0].y)
			{
				triggers.Clear();
				return;
			}

			scored = true;
			triggers.Clear();
			if (transform.position.x < 0)
				GameMaster.BasketLeft.Score(accuracy);
			else
				GameMaster.BasketRight.Score(accuracy);
		}

		private void AnimatedHide() => Hide(true);

		private void Hide(bool animated = false)
		{
			// IsActive makes this run once per flight. The coroutine also needs the object active
			// and on layer 9.
			if (!IsActive)
				return;
			IsActive = false;
			if (gameObject.activeSelf && gameObject.layer == 9)
				StartCoroutine(DespawnWithDelay(animated));
		}

		private IEnumerator DespawnWithDelay(bool animated)
		{
			// Realtime wait, so the delay still passes when time scale is zero.
			yield return new WaitForSecondsRealtime(0.5f);
			if(animated)
			{
				var destroyEffect = ObjectPool.Instance.Spawn<ParticleSystem>(destroyParticle.gameObject);
				destroyEffect.transform.position = transform.position;
				ParticleSystem.ColorOverLifetimeModule particleColor =
					destroyEffect.colorOverLifetime;
				particleColor.color = perfectColor;
			}
			ObjectPool.Instance.Despawn(gameObject);
		}
	}
}
