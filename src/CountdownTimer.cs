using System;
using UnityEngine;

namespace ValsaTia
{
    /// <summary>
    /// Counts down on wall-clock DateTime.Now rather than Unity time, so Time.timeScale does not
    /// affect it.
    /// </summary>
    public class CountdownTimer : MonoBehaviour
    {
        /// <summary>
        /// Invoked when the timer has elapsed.
        /// </summary>
        /// <remarks>
        /// Must be reset via StartTimer() method when used again.
        /// </remarks>
        public Action OnTimeUp;

        private float _spanInSeconds;
        private DateTime _startingTime;
        /// <summary>
        /// Updated only while running, so it keeps its last value after stopping.
        /// </summary>
        private TimeSpan _currentTime;

        private bool _isRunning;
        private bool _isRepeating;

        /// <summary>
        /// Gets the time remaining in the timer as a <code>TimeSpan</code>.
        /// </summary>
        public TimeSpan CurrentTime => this._currentTime;

        /// <summary>
        /// Gets the time remaining as a percent (0.0 - 1.0) of the original time span.
        /// </summary>
        public float CurrentPercent
        {
            get
            {
                // 2500 ms left on a 10 s span gives 0.25. The result is clamped at 0 because
                // Update can run past the deadline.
                float percent = (float)this.CurrentTime.TotalMilliseconds / (this._spanInSeconds * 1000);

                if (percent < 0)
                {
                    return 0;
                }

                return percent;
            }
        }

        /// <summary>
        /// Returns true if the timer is currently running.
        /// </summary>
        public bool IsRunning => this._isRunning;


        /// <summary>
        /// Start the timer.
        /// </summary>
        /// <param name="spanInSeconds">How many seconds to count down for.</param>
        /// <param name="repeat">If true, will loop the timer.</param>
        public void StartTimer(float spanInSeconds, bool repeat = false)
        {
            this._spanInSeconds = spanInSeconds;

            // The start moment is taken here, so restarting a running timer begins the full span
            // again.
            this.Reset();

            this._isRunning = true;
            this._isRepeating = repeat;
        }


        private void Reset()
        {
            this._startingTime = DateTime.Now;
        }

        private void Update()
        {
            if (!_isRunning)
            {
                return;
            }

            // Remaining time is start + span - now, which goes negative once the span has elapsed.
            this._currentTime = this._startingTime.AddSeconds(this._spanInSeconds).Subtract(DateTime.Now);

            if (this._currentTime.TotalSeconds <= 0)
            {
                this.TimeUp();
            }
        }

        /// <summary>
        /// Listeners run before the timer restarts or stops.
        /// </summary>
        private void TimeUp()
        {
            OnTimeUp?.Invoke();

            // A repeating timer's next cycle counts from the moment it fired, not from when it was
            // due.
            this.Reset();

            if (!this._isRepeating)
            {
                this._isRunning = false;
            }
        }
    }
}
