/*
 * Plays its particle system, falling back to the one on this object, each time it is enabled, then
 * destroys the object after the system's main duration.
 */
using UnityEngine;

namespace H.Games.DropDunk.Code.Effects
{
    public class Explosion : MonoBehaviour
    {
        [SerializeField] private ParticleSystem particle;

        public float ExplosionTime => particle == null ? 0f : particle.main.duration;

        public void OnEnable()
        {
            if (particle == null)
                particle = GetComponent<ParticleSystem>();

            particle.Play();
            DestroyObject(gameObject, particle.main.duration);
        }
    }
}
