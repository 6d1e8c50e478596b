/*
 * Bundles what the druid unit's states need: the unit, its state and attribute blocks, the mission
 * messenger, the path and target services and game data. All are set once in the constructor and
 * exposed read-only. One instance satisfies every state-context interface the class lists, so each
 * base state can take the same object.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour
{
    public class BorealDruidUnitStateContext : IBaseChasingStateContext<BorealDruidUnit>, IBaseAliveStateContext<BorealDruidUnit>, IStateContextWithPathService, IBaseTargetActionStateContext<BorealDruidUnit>, IBaseWaitingToResurrectStateContext<BorealDruidUnit>, IBaseBorealUnitStateContext<BorealDruidUnit>, IBaseDeadStateContext<BorealDruidUnit>
    {
        public BorealDruidUnit Entity { get; }
        public IStateBlock StateBlock { get; }
        public AttributeBlock AttributeBlock { get; }
        public MissionMessenger MissionMessenger { get; }
        public PathService PathService { get; }
        /// <summary>
        /// Always reports Boreal pathfinding; the value is computed on each read rather than
        /// stored.
        /// </summary>
        public Pathfinding.FlowFields.PathfindingMode PathfindingMode => Pathfinding.FlowFields.PathfindingMode.Boreal;
        public IGameDataManager GameDataManager { get; }
        public ITargetObserver TargetObserver { get; }

        public BorealDruidUnitStateContext(IBorealUnit unit, IStateBlock stateBlock, AttributeBlock attributeBlock, MissionMessenger missionMessenger, PathService pathService, ITargetObserver targetObserver, IGameDataManager gameDataManager)
        {
            // The cast throws InvalidCastException unless the unit passed in is a BorealDruidUnit,
            // even though the parameter accepts any IBorealUnit.
            Entity = (BorealDruidUnit)unit;
            AttributeBlock = attributeBlock;
            MissionMessenger = missionMessenger;
            PathService = pathService;
            TargetObserver = targetObserver;
            GameDataManager = gameDataManager;
            StateBlock = stateBlock;
        }
    }
}
