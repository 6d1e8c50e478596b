/*
 * Exposes an entity's state set and current state, with an event raised when the state changes.
 */
using System;
using Orx.Core.Domain.EventArguments;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithStates : IEntity
    {
        StateSet StateSet { get; }
        IState CurrentState { get; }
        
        event EventHandler<StateChangedEventArgs> OnStateChanged;
    }
}
