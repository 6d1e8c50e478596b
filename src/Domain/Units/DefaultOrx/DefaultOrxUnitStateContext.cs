/*
 * One object serves as the context for the chasing, target-action and waiting-to-resurrect states
 * of a default orx unit, giving them the unit, its state and attribute blocks, and the path,
 * messenger and target services.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain.Units.DefaultOrx
{
    public class DefaultOrxUnitStateContext : IBaseChasingStateContext<IBaseOrxUnit>, IBaseTargetActionStateContext<IBaseOrxUnit>, IBaseWaitingToResurrectStateContext<IBaseOrxUnit>
    {
        public IBaseOrxUnit Entity { get; }
        public IStateBlock StateBlock { get; }
        public AttributeBlock AttributeBlock { get; }
        public PathService PathService { get; }
        /// <summary>
        /// Fixed to Default for every instance; it is not taken from the constructor.
        /// </summary>
        public PathfindingMode PathfindingMode => PathfindingMode.Default;
        public MissionMessenger MissionMessenger { get; }
        public ITargetObserver TargetObserver { get; }

        public DefaultOrxUnitStateContext(IBaseOrxUnit entity, IStateBlock stateBlock, AttributeBlock attributeBlock, PathService pathService, MissionMessenger missionMessenger, ITargetObserver targetObserver)
        {
            Entity = entity;
            AttributeBlock = attributeBlock;
            PathService = pathService;
            MissionMessenger = missionMessenger;
            TargetObserver = targetObserver;
            StateBlock = stateBlock;
        }
    }
}
