/*
 * Describes an entity tracking a target: the target, its distance, type and squad, an aggression
 * flag with a change event, and an attack-range check.
 */
using System;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithTarget
    {
        ITarget Target { get; }
        float Distance { get; }
        TargetType TargetType { get; }
        ISquad TargetSquad { get; }
        bool InAggressionMode { get; }
        bool HasTargetInAttackRange();
        event EventHandler OnAggressionModeChanged;
    }
}
