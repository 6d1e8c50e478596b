/*
 * Creates berserk giga orx states, each a new object bound to the one shared context and to this
 * factory, so a state can ask the factory for its successor. GetActiveState is the entry to the
 * living behaviour and is also used on resurrection through GetAliveState. It picks attack or
 * approach from the current target and its distance.
 */
using System;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Units.BerserkGigaOrxBehavior.States;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Units.BerserkGigaOrxBehavior
{
    public partial class BerserkGigaOrxUnitStateFactory : IBaseAliveStateFactory<IBerserkGigaOrxUnitState>,
        IBaseWaitingToResurrectStateFactory<IBerserkGigaOrxUnitState>
    {
        private readonly BerserkGigaOrxUnitStateContext _context;

        public BerserkGigaOrxUnitStateFactory(BerserkGigaOrxUnitStateContext context)
        {
            _context = context;
        }

        public IBerserkGigaOrxUnitState GetApproachingState() =>
            new BerserkGigaOrxApproachingState(_context, this);

        public IBerserkGigaOrxUnitState GetAttackTargetState() =>
            new BerserkGigaOrxAttackTargetState(_context, this);

        public IBerserkGigaOrxUnitState GetTransformationState() =>
            new BerserkGigaOrxTransformationState(_context, this);

        /// <summary>
        /// A berserk giga orx has no dead state, as a default orx has none: asking for one throws.
        /// </summary>
        public IBerserkGigaOrxUnitState GetDeadState() => throw new NotSupportedException();

        public IBerserkGigaOrxUnitState GetWaitingToResurrectState() =>
            new BerserkGigaOrxWaitingToResurrectState(_context, this);

        public IBerserkGigaOrxUnitState GetAliveState() => GetActiveState();

        public IBerserkGigaOrxUnitState GetActiveState()
        {
            if (_context.Entity.Target != null)
            {
                var attackRange = _context.AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange);
                // The distance must be strictly less than the range: with AttackRange 5, a
                // distance of 4 picks attack and 5 picks approaching. The attack state itself
                // leaves only once distance exceeds the range.
                if (_context.Entity.Distance < attackRange)
                {
                    return GetAttackTargetState();
                }
            }

            return GetApproachingState();
        }
    }
}
