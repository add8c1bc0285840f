/*
 * Shows an averaged frame rate. Each frame it adds an instant fps capped at targetFrameRate. Every
 * half second it writes the mean to the text and resets. Awake requests destruction of its own
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace H.Framework.Utils
{
    public class FPSCounter : MonoBehaviour
    {
        [SerializeField]
        private Text fpsCounterText;

        private float accum = 0;
        private int frames = 0;
        private float timeLeft;
        private float updateInterval = 0.5f;

        private void Awake()
        {
            GameObject.Destroy(gameObject);
        }

        private void Start()
        {
            timeLeft = updateInterval;
        }

        void Update()
        {
            CountFPS();
        }

        private void CountFPS()
        {
            timeLeft -= Time.deltaTime;

            // timeScale divided by deltaTime gives the rate in game time. For example, 30 frames
            // at 60 fps in half a second average to 60.00.
            float fps = Mathf.Min(Application.targetFrameRate, Time.timeScale / Time.deltaTime);
            accum += fps;
            ++frames;

            if (timeLeft <= 0.0)
            {
                float fpsValue = accum/frames;
                fpsCounterText.text = string.Format("FPS: {0:f2}", fpsValue);

                timeLeft = updateInterval;
                accum = 0;
                frames = 0;
            }
        }
    }
}
