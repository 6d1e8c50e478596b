/*
 * Supplies the Boreal Druid unit's state machine to the shared unit-state base. The constructor
 * builds a state context over the unit, this block and its services, and takes the factory's
 * initial state as CurrentState; both flags read the current state's code.
 */
namespace Orx.Core.Domain.Blocks
{
    using Orx.Core.Domain.Services;
    using Orx.Core.Domain.Units.BorealDruidUnitBehaviour;
    using Orx.Core.GameData;
    using Orx.Core.Domain.Messengers;
    using Orx.Core.Domain.Units;

    public class BorealDruidUnitStateBlock : BaseUnitStateBlock
    {
        public override bool IsInFightingState
        {
            get
            {
                // The cast assumes CurrentState always implements IBorealDruidUnitState; only the
                // Fighting code counts as fighting.
                IBorealDruidUnitState orxUnitState = (IBorealDruidUnitState) this.CurrentState;
                return orxUnitState.Code == BorealDruidUnitStateCode.Fighting;
            }
        }

        public override bool IsInChasingState
        {
            get
            {
                IBorealDruidUnitState orxUnitState = (IBorealDruidUnitState) this.CurrentState;
                return orxUnitState.Code == BorealDruidUnitStateCode.ChasingTarget;
            }
        }

        public BorealDruidUnitStateBlock(IBorealUnit entity, AttributeBlock attributeBlock, MissionMessenger missionMessenger, PathService pathService, ITargetObserver targetObserver, IGameDataManager gameDataManager)
            : base(entity)
        {
            BorealDruidUnitStateContext orxUnitStateContext = new BorealDruidUnitStateContext(entity, this, attributeBlock, missionMessenger, pathService, targetObserver, gameDataManager);
            BorealDruidUnitStateFactory orxUnitStateFactory = new BorealDruidUnitStateFactory(orxUnitStateContext);
            this.CurrentState = orxUnitStateFactory.GetInitialState();
        }
    }
}
