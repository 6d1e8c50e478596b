/*
 * A do-nothing target scanner: it never has a target, reports attack type with zero distance, is
 * never aggressive, and ignores activation, updates and damage. Its events are declared but never
 * raised here.
 */
namespace Orx.Core.Domain.Blocks
{
    using System;

    using Orx.Core.Domain.Interfaces;

    public class EmptyTargetScanBlock : ITargetScanBlock<IAttackTarget>
    {
        public IAttackTarget Target => null;
        public float DistanceToTarget => 0;
        public TargetType TargetType => TargetType.Attack;

        public ISquad TargetSquad => null;

        public bool InAggressionMode => false;

        public event TargetFoundEventHandler OnTargetFound;
        public event EventHandler OnAggressionModeChanged;

        public bool HasTargetInAttackRange() => false;

        public void Activate() {}

        public void Deactivate() {}

        public void OnUpdate(float gameSpeed, float deltaTime) {}

        public void SpeedUpScan() {}

        public void Damaged(IDamageSource damageSource) {}

        public void Dispose() {}
    }
}
