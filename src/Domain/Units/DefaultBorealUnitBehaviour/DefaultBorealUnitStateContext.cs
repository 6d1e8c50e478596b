/*
 * Holds the shared dependencies for a default Boreal unit's states, typed to IBorealUnit so any
 * such unit is accepted without a cast. DefaultBorealUnitStateFactory keeps one instance and hands
 * it to every state it builds, so all of those states read the same unit, blocks and services.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;

namespace Orx.Core.Domain.Units.DefaultBorealUnitBehaviour
{
    public class DefaultBorealUnitStateContext : IBaseChasingStateContext<IBorealUnit>, IBaseAliveStateContext<IBorealUnit>, IStateContextWithPathService, IBaseDeadStateContext<IBorealUnit>, IBaseTargetActionStateContext<IBorealUnit>, IBaseWaitingToResurrectStateContext<IBorealUnit>, IBaseBorealUnitStateContext<IBorealUnit>
    {
        public IBorealUnit Entity { get; }
        public IStateBlock StateBlock { get; }
        public AttributeBlock AttributeBlock { get; }
        public MissionMessenger MissionMessenger { get; }
        public PathService PathService { get; }

        /// <summary>
        /// Fixed to Boreal pathfinding; the going-home, shopping and relic-delivery states in this
        /// namespace pass PathfindingMode.Boreal directly when they subscribe to flow fields.
        /// </summary>
        public Pathfinding.FlowFields.PathfindingMode PathfindingMode => Pathfinding.FlowFields.PathfindingMode.Boreal;
        public IGameDataManager GameDataManager { get; }
        public ITargetObserver TargetObserver { get; }

        public DefaultBorealUnitStateContext(IBorealUnit unit, IStateBlock stateBlock, AttributeBlock attributeBlock, MissionMessenger missionMessenger, PathService pathService, ITargetObserver targetObserver, IGameDataManager gameDataManager)
        {
            Entity = unit;
            AttributeBlock = attributeBlock;
            MissionMessenger = missionMessenger;
            PathService = pathService;
            TargetObserver = targetObserver;
            GameDataManager = gameDataManager;
            StateBlock = stateBlock;
        }
    }
}
