/*
 * While enabled, holds a random offset vector in the XZ plane with magnitude argument 0.3 and
 * replaces it after a random whole-number interval of scaled time. Disabling only stops the timer;
 * the last vector stays readable.
 */
#region

using global::Orx.Core.Helpers;
using UnityEngine;

#endregion

namespace Orx.Core.Domain.Blocks
{
    public class RandomizeDirectionBlock : IMonoBlock
    {
        private bool    _isEnabled;
        private Vector3 _randomizingVector;
        private float   _timeToNextChange;

        public Vector3 RandomizingVector => _randomizingVector;

        public void Switch(bool isEnabled)
        {
            if (isEnabled)
            {
                Enable();
            }
            else
            {
                Disable();
            }
        }

        public void OnUpdate(float gameSpeed, float deltaTime)
        {
            if (_isEnabled)
            {
                // The countdown uses scaled time, and the refresh happens on the first update
                // after the timer reaches zero or below. Overshoot is not carried over: a timer at
                // 0.1 with a 0.3 step becomes -0.2, and the next update refreshes.
                if (_timeToNextChange > 0)
                {
                    _timeToNextChange -= deltaTime * gameSpeed;
                }
                else
                {
                    RefreshRandomizingVector();
                }
            }
        }

        private void RefreshRandomizingVector()
        {
            _randomizingVector = RandomHelper.GetRandomizingVectorXZ(0.3f);
            // The new interval starts counting on the next update.
            _timeToNextChange  = RandomHelper.TrueRnd.Next(2, 5);
        }

        private void Enable()
        {
            // Enabling when already enabled keeps the current vector and timer.
            if (!_isEnabled)
            {
                _isEnabled = true;
                RefreshRandomizingVector();
            }
        }

        /// <summary>
        /// The vector is not cleared, so RandomizingVector still returns the last value while
        /// disabled.
        /// </summary>
        private void Disable() { _isEnabled = false; }
    }
}
