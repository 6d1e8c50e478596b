/*
 * Connects the TrojanOrxUnit state machine to the unit-state base. The constructor casts the
 * entity to TrojanOrxUnit, builds a context that includes the target observer, and starts in the
 * factory's active state.
 */
namespace Orx.Core.Domain.Blocks
{
    using Orx.Core.Domain.Interfaces;
    using Orx.Core.Domain.Messengers;
    using Orx.Core.Domain.Services;
    using Orx.Core.Domain.Units;
    using Orx.Core.Domain.Units.DefaultOrx;
    using Orx.Core.Domain.Units.TrojanOrxBehaviour;

    public class TrojanOrxStateBlock : BaseUnitStateBlock
    {
        public override bool IsInFightingState
        {
            get
            {
                ITrojanOrxUnitState orxUnitState = (ITrojanOrxUnitState) CurrentState;
                // Only spawning a squad counts as fighting.
                return orxUnitState.Code == TrojanOrxUnitStateCode.SpawningSquad;
            }
        }

        public override bool IsInChasingState
        {
            get
            {
                ITrojanOrxUnitState trojanOrxUnitState = (ITrojanOrxUnitState) CurrentState;
                // SpawningSquad also counts as chasing, so a unit spawning its squad reports both
                // flags true; chasing a squad or a target counts as chasing only.
                return trojanOrxUnitState.Code == TrojanOrxUnitStateCode.SpawningSquad ||
                       trojanOrxUnitState.Code == TrojanOrxUnitStateCode.ChasingSquad ||
                       trojanOrxUnitState.Code == TrojanOrxUnitStateCode.ChasingTarget;
            }
        }

        public TrojanOrxStateBlock(IBaseOrxUnit entity, AttributeBlock attributeBlock, PathService pathService, MissionMessenger missionMessenger, ITargetObserver targetObserver)
            : base(entity)
        {
            TrojanOrxUnitStateContext orxUnitStateContext = new TrojanOrxUnitStateContext((TrojanOrxUnit) entity, this, attributeBlock, pathService, missionMessenger, targetObserver);
            TrojanOrxUnitStateFactory orxUnitStateFactory = new TrojanOrxUnitStateFactory(orxUnitStateContext);
            this.CurrentState = orxUnitStateFactory.GetActiveState();
        }
    }
}
