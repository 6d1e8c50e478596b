/*
 * Shared base for the active scan states; it keeps the factory, the owning block, the unit and the
 * target observer taken from the context. Deactivate swaps the block to a new inactive state.
 * Activate does nothing because the state is already active. TryGetAttackTargetWithTaunt lets
 * subclasses look for a taunting enemy.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates
{
    public abstract class BaseActiveBorealTargetScanState : BaseBorealTargetScanState, IDisposable
    {
        private readonly IBorealTargetScanStateFactory _factory;
        private readonly IBorealTargetScanBlock _scanBlock;
        private readonly IBorealUnit _borealUnit;
        private readonly ITargetObserver _targetObserver;

        protected BaseActiveBorealTargetScanState(IBorealTargetScanStateFactory factory, IBorealTargetScanContext context) : base(context)
        {
            _factory = factory;
            _scanBlock = context.TargetScanBlock;
            _borealUnit = context.BorealUnit;
            _targetObserver = context.TargetObserver;
        }

        public void Activate()
        {
            // Do nothing
        }

        public void Deactivate()
        {
            _scanBlock.ChangeScanState(_factory.GetInactiveState());
        }

        /// <summary>
        /// Searches within AgrRange around the unit, including invisible targets, and keeps only
        /// taunts. It returns true only when a taunt is found, and the observer fills in the
        /// distance.
        /// </summary>
        protected bool TryGetAttackTargetWithTaunt(out IAttackTarget target, out float distance)
        {
            target = _targetObserver.GetBestNearestTarget(_borealUnit, _borealUnit.AgrRange, _borealUnit.Position,
                ignoreInvisible: false, out distance, TargetScanFilterType.OnlyTaunt);

            return target != null;
        }

        public virtual void Dispose()
        {
            // Do nothing
        }
    }
}
