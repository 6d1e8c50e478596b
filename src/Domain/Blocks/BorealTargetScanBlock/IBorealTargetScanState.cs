/*
 * Declares one disposable state of the boreal scan state machine, with its own target, update and
 * damage handling. TryChangeStateOnFullScan hands back, through its out parameter, a state to
 * switch to.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using System;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock
{
    public interface IBorealTargetScanState : IDisposable
    {
        TargetInfo Target { get; }
        bool InAggressionMode { get; }
        bool CanForceChangeState { get; }

        void Update(float gameSpeed, float deltaTime);

        void Damaged(IDamageSource damageSource);

        void SpeedUpScan();

        void Activate();
        void Deactivate();

        bool TryChangeStateOnFullScan(out IBorealTargetScanState newState);
    }
}
