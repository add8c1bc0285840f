/*
 * Removes a particle effect once it has finished. On each enable, a coroutine checks every half
 * second whether the system or any of its children is still alive. When none is, it returns the
 * object to the shared ObjectPool if pooled, else deactivates it if onlyDeactivate is set, else
 * destroys it. Pooled takes precedence over onlyDeactivate.
 */
using H.Games.DropDunk.Code.Core;
using System.Collections;
using UnityEngine;

namespace H.Games.DropDunk.Code.Effects
{
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleDestructor : MonoBehaviour
    {
        [SerializeField] private bool onlyDeactivate;
        [SerializeField] private bool pooled;

        private ParticleSystem particle;

        private void Awake()
        {
            particle = GetComponent<ParticleSystem>();
        }

        private void OnEnable()
        {
            StartCoroutine(CheckIfAlive());
        }

        private IEnumerator CheckIfAlive()
        {
            while (true)
            {
                yield return new WaitForSeconds(0.5f);

                if (!particle.IsAlive(true))
                {
                    if (pooled)
                    {
                        DropDunkSingleton<ObjectPool>.Instance.Despawn(gameObject);
                        break;
                    }
                    else if (onlyDeactivate)
                        gameObject.SetActive(false);
                    else
                        Destroy(gameObject);

                    break;
                }
            }
        }
    }
}
