/*
 * Wires the MedevacOrxUnit state machine into the unit-state base. The constructor casts the
 * entity to MedevacOrxUnit, builds the context and factory, and starts from the factory's active
 * state.
 */
namespace Orx.Core.Domain.Blocks
{
    using Orx.Core.Domain.Interfaces;
    using Orx.Core.Domain.Messengers;
    using Orx.Core.Domain.Services;
    using Orx.Core.Domain.Units;
    using Orx.Core.Domain.Units.DefaultOrx;
    using Orx.Core.Domain.Units.MedevacOrxBehaviour;

    public class MedevacOrxStateBlock : BaseUnitStateBlock
    {
        public override bool IsInFightingState
        {
            get
            {
                IMedevacOrxUnitState orxUnitState = (IMedevacOrxUnitState) CurrentState;
                // Healing counts as fighting too, so a unit tending others reports the same as one
                // in combat; the chasing flag is left to the base.
                return orxUnitState.Code == MedevacOrxUnitStateCode.Fighting || orxUnitState.Code == MedevacOrxUnitStateCode.Healing;
            }
        }

        public MedevacOrxStateBlock(IBaseOrxUnit entity, AttributeBlock attributeBlock, PathService pathService, MissionMessenger missionMessenger, ITargetObserver targetObserver)
            : base(entity)
        {
            MedevacOrxUnitStateContext orxUnitStateContext = new MedevacOrxUnitStateContext((MedevacOrxUnit) entity, this, attributeBlock, pathService, missionMessenger, targetObserver);
            MedevacOrxUnitStateFactory orxUnitStateFactory = new MedevacOrxUnitStateFactory(orxUnitStateContext);
            this.CurrentState = orxUnitStateFactory.GetActiveState();
        }
    }
}
