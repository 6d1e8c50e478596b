/*
 * State block for a Boreal unit that builds a state context and factory from its dependencies and
 * starts from the factory's initial state.
 */
namespace Orx.Core.Domain.Blocks
{
    using Orx.Core.Domain.Messengers;
    using Orx.Core.Domain.Services;
    using Orx.Core.GameData;
    using Orx.Core.Domain.Units;
    using Orx.Core.Domain.Units.DefaultBorealUnitBehaviour;

    public class DefaultBorealUnitStateBlock : BaseUnitStateBlock
    {
        /// <summary>
        /// Both flags cast CurrentState to IDefaultBorealUnitState, so every state installed in
        /// this block must implement that interface.
        /// </summary>
        public override bool IsInFightingState => ((IDefaultBorealUnitState)CurrentState).Code == DefaultBorealUnitStateCode.Fighting;

        public override bool IsInChasingState => ((IDefaultBorealUnitState)CurrentState).Code == DefaultBorealUnitStateCode.ChasingTarget;

        public DefaultBorealUnitStateBlock(IBorealUnit entity, AttributeBlock attributeBlock, MissionMessenger missionMessenger, PathService pathService, ITargetObserver targetObserver, IGameDataManager gameDataManager) : base(entity)
        {
            var context = new DefaultBorealUnitStateContext(entity, this, attributeBlock, missionMessenger, pathService, targetObserver, gameDataManager);
            var factory = new DefaultBorealUnitStateFactory(context);
            CurrentState = factory.GetInitialState();
        }
    }
}
