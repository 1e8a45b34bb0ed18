using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils.Data;

namespace Utils.Controllers
{
    /// <summary>
    /// Used to control a clock which ticks base on a time parameter.
    /// </summary>
    public class ClockControllerScript : MonoBehaviour
    {
        [SerializeField]
        private bool unscaledTime;
        [SerializeField]
        private UnityEvent onTick;

        private float elapsedTime;
        /// <summary>
        /// The Range limits Inspector input; the Time setter clamps to the same minimum.
        /// </summary>
        [Range(0.000390625f, float.MaxValue)]
        [SerializeField]
        private float time = 1.0f;
        [SerializeField]
        private bool isRunning = true;

        /// <summary>
        /// Gets or sets the frequency in seconds the clock ticks.
        /// </summary>
        public float Time
        {
            get
            {
                return time;
            }
            set
            {
                time = Mathf.Max(value, 0.000390625f);
            }
        }

        /// <summary>
        /// Gets or sets whether the clock ticks.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return isRunning;
            }
            set
            {
                if (isRunning != value)
                {
                    // Toggling restarts the count, so a resumed clock waits a full period before
                    // ticking.
                    elapsedTime = 0.0f;
                    isRunning = value;
                }
            }
        }

        private void Update()
        {
            if (isRunning)
            {
                elapsedTime += unscaledTime ? UnityEngine.Time.unscaledDeltaTime : UnityEngine.Time.deltaTime;

                // Catches up on several ticks in one frame. With time 0.25 and a 0.6 s frame, it
                // ticks twice and carries 0.1.
                while (elapsedTime >= time)
                {
                    elapsedTime -= time;
                    onTick.Invoke();
                }
            }
        }
    }
}
