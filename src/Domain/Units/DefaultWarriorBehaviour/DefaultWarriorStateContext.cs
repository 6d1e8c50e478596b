/*
 * Holds the references that every default warrior state shares: the camp unit, its state block,
 * attribute block, messenger, path service and target observer. It implements the chasing,
 * target-action, dead and waiting-to-resurrect context interfaces, so one object can back all of
 * those states.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain.Units.DefaultWarriorBehaviour
{
    public class DefaultWarriorStateContext : IBaseChasingStateContext<ICampUnit>, IBaseTargetActionStateContext<ICampUnit>, IBaseDeadStateContext<ICampUnit>, IBaseWaitingToResurrectStateContext<ICampUnit>
    {
        public ICampUnit Entity { get; }
        public IStateBlock StateBlock { get; }
        public AttributeBlock AttributeBlock { get; }
        public MissionMessenger MissionMessenger { get; }
        public PathService PathService { get; }
        /// <summary>
        /// The mode is fixed to Default rather than stored, so every state using this context
        /// requests default-mode flow fields.
        /// </summary>
        public PathfindingMode PathfindingMode => PathfindingMode.Default;
        public ITargetObserver TargetObserver { get; }


        public DefaultWarriorStateContext
        (
            ICampUnit unit,
            IStateBlock stateBlock,
            AttributeBlock attributeBlock,
            MissionMessenger missionMessenger,
            PathService pathService,
            ITargetObserver targetObserver
        )
        {
            Entity = unit;
            AttributeBlock = attributeBlock;
            MissionMessenger = missionMessenger;
            PathService = pathService;
            TargetObserver = targetObserver;
            StateBlock = stateBlock;
        }
    }
}
