/*
 * Start builds the mission's pathfinding grid: one cost field sized from the map, and four
 * flow-field observers for cells, trading posts, squads and targets. Each observer's factory
 * creates flow fields over that shared cost field. CostField and the observers stay null until
 * Start runs.
 */
using Orx.Core.Common;
using Orx.Core.Domain.EqualityComparers;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Pathfinding;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Services
{
    public class PathService
    {
        private readonly IMissionDataManager _missionDataManager;
        private readonly ObstacleObserver _obstacleObserver;
        private readonly ITickObserver _tickObserver;
        private readonly MissionMessenger _missionMessenger;

        private CostField _costField;

        public CostField CostField => _costField;
        
        /// <summary>
        /// Cost values run from AimCost 0, through DefaultCost 1, up to MaxCost, which equals
        /// byte.MaxValue (255).
        /// </summary>
        public const int AimCost = 0;
        public const int DefaultCost = 1;
        public const int MaxCost = byte.MaxValue;
        
        /// <summary>
        /// Each map point spans this many cells along each axis of the cost field.
        /// </summary>
        public const int CellsPerPointCount = 5;

        public FlowFieldObserver<Cell, CellFlowField> CellFlowFieldObserver { get; private set; }
        public FlowFieldObserver<ITradingPost, TradingPostFlowField> TradingPostFlowFieldObserver { get; private set; }
        public FlowFieldObserver<ISquad, SquadFlowField> SquadFlowFieldObserver { get; private set; }
        public FlowFieldObserver<ITarget, TargetFlowField> TargetFlowFieldObserver { get; private set; }

        public PathService(IMissionDataManager missionDataManager, ObstacleObserver obstacleObserver, 
            ITickObserver tickObserver, MissionMessenger missionMessenger)
        {
            _missionDataManager = missionDataManager;
            _obstacleObserver = obstacleObserver;
            _tickObserver = tickObserver;
            _missionMessenger = missionMessenger;
        }

        public void Start()
        {
            var mapModel = _missionDataManager.Mission.Map;
            // The map reaches XLength points on each side of the origin. For example, XLength 10
            // gives 21 points and 105 cells, and the offset of 52 puts the origin at the middle
            // cell.
            var xLength = ((mapModel.XLength * 2) + 1) * CellsPerPointCount;
            var yLength = ((mapModel.YLength * 2) + 1) * CellsPerPointCount;
            var xOffset = (xLength - 1) / 2;
            var yOffset = (yLength - 1) / 2;
            _costField = new CostField(_obstacleObserver, _missionMessenger, xLength, yLength, xOffset, yOffset);

            // Each factory reads CostField when it is called, so every flow field is built on the
            // grid created above.
            CellFlowFieldObserver =
                new FlowFieldObserver<Cell, CellFlowField>((aim, pathfindingMode) =>
                    FlowFieldFactory.CreateCellFlowField(CostField, aim, pathfindingMode, _tickObserver));
            
            // Trading posts, squads and targets are matched with EntityEqualityComparer, while
            // cells use the observer's default comparison.
            TradingPostFlowFieldObserver =
                new FlowFieldObserver<ITradingPost, TradingPostFlowField>((aim, pathfindingMode) =>
                        FlowFieldFactory.CreateTradingPostFlowField(CostField, aim, pathfindingMode, _tickObserver)
                    , new EntityEqualityComparer());
            
            SquadFlowFieldObserver = new FlowFieldObserver<ISquad, SquadFlowField>((aim, pathfindingMode) =>
                FlowFieldFactory.CreateSquadFlowField(CostField, aim, pathfindingMode, _tickObserver),
            new EntityEqualityComparer());
            
            TargetFlowFieldObserver = new FlowFieldObserver<ITarget, TargetFlowField>((aim, pathfindingMode) =>
                FlowFieldFactory.CreateTargetFlowField(CostField, aim, pathfindingMode, _tickObserver),
             new EntityEqualityComparer());
        }
    }
}
