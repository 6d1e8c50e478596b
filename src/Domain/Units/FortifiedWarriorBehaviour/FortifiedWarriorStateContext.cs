/*
 * Holds the unit and the services that the fortified warrior's states and their factory read: the
 * unit itself, its state and attribute blocks, the mission messenger, target observer, day-night
 * service and path service. One instance implements the context interfaces for the dead,
 * target-action, alive and waiting-to-resurrect base states. The factory hands this same object to
 * every state it builds.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain.Units.FortifiedWarriorBehaviour
{
    public class FortifiedWarriorStateContext : 
        IBaseDeadStateContext<ICampUnit>,
        IBaseTargetActionStateContext<ICampUnit>,
        IBaseAliveStateContext<ICampUnit>,
        IBaseWaitingToResurrectStateContext<ICampUnit>
    {
        public ICampUnit Entity { get; }
        public IStateBlock StateBlock { get; }
        public AttributeBlock AttributeBlock { get; }
        public MissionMessenger MissionMessenger { get; }
        public ITargetObserver TargetObserver { get; }
        public IDayNightService DayNightService { get; }
        public PathService PathService { get; }
        
        public FortifiedWarriorStateContext(
            ICampUnit spearman,
            IStateBlock stateBlock,
            AttributeBlock attributeBlock,
            MissionMessenger missionMessenger,
            ITargetObserver targetObserver,
            IDayNightService dayNightService,
            PathService pathService)
        {
            // The unit passed in as spearman becomes Entity. The factory and the states compare
            // Entity's cell with its ordered position.
            Entity = spearman;
            AttributeBlock = attributeBlock;
            MissionMessenger = missionMessenger;
            TargetObserver = targetObserver;
            DayNightService = dayNightService;
            PathService = pathService;
            StateBlock = stateBlock;
        }
    }
}
