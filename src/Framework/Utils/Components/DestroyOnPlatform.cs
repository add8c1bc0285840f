/*
 * Destroys its object on Awake when platform is left at Platform.None; any other value keeps the
 * object.
 */
using UnityEngine;

namespace H.Framework.Utils
{
    public class DestroyOnPlatform : MonoBehaviour
    {
        [SerializeField]
        private Platform platform;

        private void Awake()
        {
            if (platform == Platform.None)
                GameObject.Destroy(gameObject);
        }
    }
}
