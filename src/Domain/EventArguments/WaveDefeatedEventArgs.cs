using System;

namespace Orx.Core.Domain.EventArguments
{
    /// <summary>
    /// Вызывается, когда волна была повержена
    /// </summary>
    public class WaveDefeatedEventArgs : EventArgs
    {
        public Wave Wave { get; }

        public WaveDefeatedEventArgs(Wave wave)
        {
            Wave = wave;
        }
    }
}
