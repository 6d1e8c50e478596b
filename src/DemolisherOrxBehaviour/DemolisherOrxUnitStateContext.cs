/*
 * A single context object carries the entity, state block, attribute block, path service and
 * mission messenger that the demolisher states need. It implements the chasing, alive,
 * path-service and waiting-to-resurrect context interfaces, so the same object can be handed to
 * each of those base states.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;

namespace Orx.Core.DemolisherOrxBehaviour
{
    public class DemolisherOrxUnitStateContext : IBaseChasingStateContext<DemolisherOrxUnit>,
        IBaseAliveStateContext<DemolisherOrxUnit>,
        IStateContextWithPathService,
        IBaseWaitingToResurrectStateContext<DemolisherOrxUnit>
    {
        public DemolisherOrxUnit Entity { get; }
        public IStateBlock StateBlock { get; }
        public AttributeBlock AttributeBlock { get; }
        public PathService PathService { get; }
        /// <summary>
        /// This value is fixed here and is not supplied through the constructor.
        /// </summary>
        public PathfindingMode PathfindingMode => PathfindingMode.Default;
        public MissionMessenger MissionMessenger { get; }

        /// <summary>
        /// The constructor stores the references exactly as given and does not check them.
        /// </summary>
        public DemolisherOrxUnitStateContext(
            DemolisherOrxUnit entity,
            IStateBlock stateBlock,
            AttributeBlock attributeBlock,
            PathService pathService,
            MissionMessenger missionMessenger)
        {
            Entity = entity;
            AttributeBlock = attributeBlock;
            PathService = pathService;
            MissionMessenger = missionMessenger;
            StateBlock = stateBlock;
        }
    }
}
