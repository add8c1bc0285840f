/*
 * Keeps a root object alive across scene loads. On a child it does nothing itself and logs an
 * error unless the root also carries this component.
 */
using UnityEngine;

namespace H.Framework.Utils
{
    public class DontDestroyOnLoad : MonoBehaviour
    {
        private void Awake()
        {
            if (transform.parent == null)
            {
                GameObject.DontDestroyOnLoad(gameObject);
            }
            else if (transform.root.GetComponent<DontDestroyOnLoad>() == null)
            {
                Debug.LogError("DontDestroyOnLoad should be on root!");
            }
        }
    }
}
