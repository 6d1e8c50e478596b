/*
 * Countdown that its owner advances each frame with TryStopOnTick. It reports true once, on the
 * first tick after the remaining time has dropped to zero or below, then stays disabled until
 * Start resets it to the full interval.
 */
namespace Orx.Core.Common
{
    public class Timer
    {
        private readonly float _interval;
        private bool _enabled;
        private float _timeTillStop;
        
        public Timer(float interval, bool initDisabled = false)
        {
            _interval = interval;

            if (!initDisabled)
            {
                Start();
            }
        }

        public void Start()
        {
            _timeTillStop = _interval;
            _enabled = true;
        }
        
        /// <summary>
        /// The tick that brings the time to zero still returns false: an interval of 1 with steps
        /// of 0.5 returns false, false, then true.
        /// </summary>
        public bool TryStopOnTick(float deltaTime)
        {
            if (!_enabled)
            {
                return false;
            }
            
            if (_timeTillStop > 0)
            {
                _timeTillStop -= deltaTime;
                return false;
            }

            Stop();
            return true;
        }

        public void Stop()
        {
            _enabled = false;
        }
    }
}
