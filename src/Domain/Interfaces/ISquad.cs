/*
 * Extends a target set with squad tags and an event raised when the squad is dismissed.
 */
using System;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Pathfinding.TargetSets;

namespace Orx.Core.Domain.Interfaces
{
    public interface ISquad : ITargetSet
    {
        string[] Tags { get; }
        event EventHandler OnDismissed;
    }
}
