/*
 * Holds the references Trojan states share: the unit, its state block, attributes, path service,
 * mission messenger and target observer. It serves several state context interfaces at once, so
 * one instance can feed every Trojan state.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Units.TrojanOrxBehaviour
{
    public class TrojanOrxUnitStateContext : IBaseChasingStateContext<TrojanOrxUnit>, IBaseAliveStateContext<TrojanOrxUnit>,
        IStateContextWithPathService, IBaseTargetActionStateContext<TrojanOrxUnit>, IBaseWaitingToResurrectStateContext<TrojanOrxUnit>
    {
		public TrojanOrxUnit Entity { get; }
		public IStateBlock StateBlock { get; }
		public AttributeBlock AttributeBlock { get; }
        public PathService PathService { get; }
		/// <summary>
		/// Fixed; Trojan states always use the default pathfinding mode.
		/// </summary>
		public PathfindingMode PathfindingMode => PathfindingMode.Default;
		public MissionMessenger MissionMessenger { get; }
        public ITargetObserver TargetObserver { get; }

        public TrojanOrxUnitStateContext(TrojanOrxUnit entity,
            IStateBlock stateBlock,
            AttributeBlock attributeBlock,
            PathService pathService,
            MissionMessenger missionMessenger,
            ITargetObserver targetObserver)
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
