/*
 * Gathers the medevac unit with the state block, attribute block, path service, mission messenger
 * and target observer that its states use. One object satisfies the chasing, alive, path-service,
 * target-action and waiting-to-resurrect context interfaces at once.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;


namespace Orx.Core.Domain.Units.MedevacOrxBehaviour
{
	public class MedevacOrxUnitStateContext : IBaseChasingStateContext<MedevacOrxUnit>,
											  IBaseAliveStateContext<MedevacOrxUnit>,
											  IStateContextWithPathService,
											  IBaseTargetActionStateContext<MedevacOrxUnit>,
											  IBaseWaitingToResurrectStateContext<MedevacOrxUnit>
	{
		public MedevacOrxUnit Entity { get; }
		public IStateBlock StateBlock { get; }
		public AttributeBlock AttributeBlock { get; }
		public PathService PathService { get; }
		/// <summary>
		/// Fixed to PathfindingMode.Default on every read rather than supplied through the
		/// constructor, so every medevac context reports the same mode.
		/// </summary>
		public PathfindingMode PathfindingMode => PathfindingMode.Default;
		public MissionMessenger MissionMessenger { get; }
		public ITargetObserver TargetObserver { get; }

		public MedevacOrxUnitStateContext(MedevacOrxUnit entity,
			IStateBlock stateBlock,
			AttributeBlock attributeBlock,
			PathService pathService, MissionMessenger missionMessenger, ITargetObserver targetObserver)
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
