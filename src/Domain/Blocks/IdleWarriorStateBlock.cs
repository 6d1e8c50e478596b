/*
 * Gives a camp's idle warrior a state machine that starts in the factory's initial state and never
 * reports fighting or chasing, whatever state it is in.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.Domain.Units.IdleWarriorBehaviour;

namespace Orx.Core.Domain.Blocks
{
    public class IdleWarriorStateBlock : BaseUnitStateBlock
    {
        public override bool IsInFightingState => false;

        public override bool IsInChasingState => false;

        public IdleWarriorStateBlock(ICampUnit entity, AttributeBlock attributeBlock, MissionMessenger missionMessenger,
            PathService pathService, ITargetObserver targetObserver)
            : base(entity)
        {
            // The context receives the attribute block, path service and messenger; the target
            // observer is not passed on.
            var stateContext =
                new IdleWarriorStateContext(entity, this, attributeBlock, pathService, missionMessenger);
            var stateFactory = new IdleWarriorStateFactory(stateContext);
            CurrentState = stateFactory.GetInitialState();
        }
    }
}
