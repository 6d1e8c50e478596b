/*
 * State block for a berserk unit that builds a state context and factory from its dependencies and
 * starts in the factory's transformation state. Both the attack-target and the approaching codes
 * count as fighting, while chasing is always reported as false.
 */
namespace Orx.Core.Domain.Blocks
{
    using Orx.Core.Domain.Interfaces;
    using Orx.Core.Domain.Messengers;
    using Orx.Core.Domain.Services;
    using Orx.Core.Domain.Units;
    using Orx.Core.Domain.Units.BerserkGigaOrxBehavior;

    public class BerserkGigaOrxStateBlock : BaseUnitStateBlock
    {
        public override bool IsInFightingState
        {
            get
            {
                // The cast assumes every current state implements IBerserkGigaOrxUnitState; any
                // other state throws InvalidCastException here.
                var berserkState = (IBerserkGigaOrxUnitState)CurrentState;
                return berserkState.Code == BerserkGigaOrxUnitStateCode.AttackTarget ||
                       berserkState.Code == BerserkGigaOrxUnitStateCode.ApproachingState;
            }
        }

        public override bool IsInChasingState => false;

        public BerserkGigaOrxStateBlock(IBaseOrxUnit entity, AttributeBlock attributeBlock, PathService pathService, 
                                            MissionMessenger missionMessenger, ITargetObserver targetObserver, IPerkService perkService) : base(entity)
        {
            // The context receives this block along with the unit's services, so states built by
            // the factory can reach them.
            var context = new BerserkGigaOrxUnitStateContext(entity, this, attributeBlock, pathService, missionMessenger, targetObserver, perkService);
            var factory = new BerserkGigaOrxUnitStateFactory(context);
            CurrentState = factory.GetTransformationState();
        }
    }
}
