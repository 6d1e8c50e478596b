/*
 * Holds the camp unit together with the state block, attribute block, path service and mission
 * messenger that idle-warrior states read. It exposes them read-only through the
 * waiting-to-resurrect, alive and dead context interfaces, so base state classes can share this
 * one object. The constructor's idleWarriorStateBlock argument becomes StateBlock.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;


namespace Orx.Core.Domain.Units.IdleWarriorBehaviour
{
	public class IdleWarriorStateContext :
		IBaseWaitingToResurrectStateContext<ICampUnit>,
		IBaseAliveStateContext<ICampUnit>,
		IBaseDeadStateContext<ICampUnit>
	{
		public ICampUnit Entity { get; }
		public IStateBlock StateBlock { get; }
		public AttributeBlock AttributeBlock { get; }
		public PathService PathService { get; }
		public MissionMessenger MissionMessenger { get; }

		public IdleWarriorStateContext(ICampUnit entity, IStateBlock idleWarriorStateBlock,
			AttributeBlock attributeBlock, PathService pathService, MissionMessenger missionMessenger)
		{
			Entity = entity;
			StateBlock = idleWarriorStateBlock;
			AttributeBlock = attributeBlock;
			PathService = pathService;
			MissionMessenger = missionMessenger;
		}
	}
}
