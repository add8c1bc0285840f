/*
 * Adds no behavior; its Awake is empty.
 */
using UnityEngine;

namespace H.Internal.Windows
{
    public class StandaloneButton : MonoBehaviour
    {
        private void Awake()
        {
        }
    }
}
