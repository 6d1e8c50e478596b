/*
 * Describes a living entity with an optional counter, the counter's maximum value, and change
 * notifications carrying CounterArgs.
 */
using System;
using Orx.Core.Domain.EventArguments;

namespace Orx.Core.Domain.Interfaces
{
    public interface ICounting : IAliveEntity
    {
        bool HasCounter { get; }
        int CounterMaxValue { get; }
        event EventHandler<CounterArgs> OnCounterChanged;
    }
}
