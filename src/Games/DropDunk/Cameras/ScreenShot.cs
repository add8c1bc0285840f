/*
 * Each press of K saves a PNG screenshot whose name ends in a random number from 0 to 99999.
 */
using System;
using UnityEngine;

namespace H.Games.DropDunk.Cameras {
    public class ScreenShot : MonoBehaviour {

        private int index;

        private void Update() {

            if (Input.GetKeyDown(KeyCode.K)) {
                ScreenCapture.CaptureScreenshot($"Screenshot_{UnityEngine.Random.Range(0,100000)}.png");
                index++;
            }
        }
    }
}
