/*
 * Standard EventArgs carrying the wave that spawned, set once by the constructor.
 */
using System;

namespace Orx.Core.Domain.EventArguments
{
    /// <summary>
    /// Wave spawned event
    /// </summary>
    public class WaveSpawnedEventArgs : EventArgs
    {
        public Wave Wave { get; }

        public WaveSpawnedEventArgs(Wave wave)
        {
            Wave = wave;
        }
    }
}
