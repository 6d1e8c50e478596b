/*
 * Declares a generic target-scan block updated each frame. It exposes its target, the target's
 * type, distance and squad, and raises events when a target is found or aggression mode changes.
 */
using System;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Blocks
{
    /// <summary>
    /// Because T is covariant (out), a block scanning for a more specific ITarget can be used where
    /// a block for a broader target type is expected.
    /// </summary>
    public interface ITargetScanBlock<out T> : IMonoBlock, IDisposable where T : ITarget
    {
        T Target { get; }
        TargetType TargetType { get; }
        float DistanceToTarget { get; }
        ISquad TargetSquad { get; }
        bool InAggressionMode { get; }

        event TargetFoundEventHandler OnTargetFound;
        event EventHandler OnAggressionModeChanged;

        void Activate();
        void Deactivate();
        void SpeedUpScan();
        void Damaged(IDamageSource damageSource);
        bool HasTargetInAttackRange();
    }

    public delegate void TargetFoundEventHandler();
}
