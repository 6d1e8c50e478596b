/*
 * EventArgs subclass holding the total wave count as an integer, set once at construction.
 */
using System;

namespace Orx.Core.Domain.EventArguments
{
    public class LastWaveDefeatedEventArgs : EventArgs
    {
        public int TotalWavesCount { get; }

        public LastWaveDefeatedEventArgs(int totalWavesCount)
        {
            TotalWavesCount = totalWavesCount;
        }
    }
}
