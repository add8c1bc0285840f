/*
 * Spins its game object every frame by a set Euler rate in degrees per second.
 */
using UnityEngine;

namespace H.Common.Utils
{
    public class AutoRotate : MonoBehaviour
    {
        public Vector3 rotation;

        public Space space = Space.Self;

        // Update is called once per frame
        void Update()
        {
            // Scaling by frame time keeps the spin speed independent of frame rate.
            this.transform.Rotate(rotation * Time.deltaTime, space);
        }
    }
}
