/*
 * Binds the DemolisherOrxUnit state machine to the unit-state base. The constructor builds the
 * context and factory and starts from the factory's active state rather than an initial one.
 */
namespace Orx.Core.Domain.Blocks
{
    using Orx.Core.DemolisherOrxBehaviour;
    using Orx.Core.Domain.Interfaces;
    using Orx.Core.Domain.Messengers;
    using Orx.Core.Domain.Services;
    using Orx.Core.Domain.Units;
    using Orx.Core.Domain.Units.DefaultOrx;
    using Orx.Core.Domain.Units.DemolisherOrxBehaviour;

    public class DemolisherOrxStateBlock : BaseUnitStateBlock
    {
        /// <summary>
        /// Never reports fighting, whatever the current state is.
        /// </summary>
        public override bool IsInFightingState => false;

        public override bool IsInChasingState
        {
            get
            {
                IDemolisherOrxUnitState demolisherOrxUnitState = (IDemolisherOrxUnitState) CurrentState;
                // Spawning a squad is grouped with chasing a squad or a target, so any of these
                // three codes counts as chasing.
                return demolisherOrxUnitState.Code == DemolisherOrxUnitStateCode.SpawningSquad ||
                       demolisherOrxUnitState.Code == DemolisherOrxUnitStateCode.ChasingSquad ||
                       demolisherOrxUnitState.Code == DemolisherOrxUnitStateCode.ChasingTarget;
            }
        }

        public DemolisherOrxStateBlock(IBaseOrxUnit entity, AttributeBlock attributeBlock, PathService pathService,
            MissionMessenger missionMessenger)
            : base(entity)
        {
            // The entity passed in must be a DemolisherOrxUnit, otherwise the cast throws
            // InvalidCastException.
            DemolisherOrxUnitStateContext orxUnitStateContext =
                new DemolisherOrxUnitStateContext((DemolisherOrxUnit) entity, this, attributeBlock, pathService,
                    missionMessenger);
            DemolisherOrxUnitStateFactory orxUnitStateFactory =
                new DemolisherOrxUnitStateFactory(orxUnitStateContext);
            CurrentState = orxUnitStateFactory.GetActiveState();
        }
    }
}
