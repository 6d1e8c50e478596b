/*
 * Declares the target-scan block for a boreal unit. It exposes the current target and aggression
 * flag, swaps scan states through ChangeScanState, and receives per-frame updates, damage, and
 * shopping or relic-delivery notices.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock
{
    public interface IBorealTargetScanBlock
    {
        TargetInfo Target { get; }
        bool InAggressionMode { get; }

        void ChangeScanState(IBorealTargetScanState newState);

        void Activate();
        void Deactivate();

        void SpeedUpScan();

        void OnUpdate(float gameSpeed, float deltaTime);

        void Damaged(IDamageSource damageSource);

        bool HasTargetInAttackRange();

        void ForceTargetScan();

        void ShoppingFinished();

        void ShoppingStarted();

        void RelicDeliveryStarted();
    }
}
