/*
 * Gives a tower a state machine whose context holds the tower's AttackRangeTargetScanBlock, so its
 * states can reach the attack-range scan. The factory's initial state is assigned directly,
 * without raising OnStateChanged.
 */
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Blocks
{
    public class TowerStateBlock : BaseStateBlock
    {
        public TowerStateBlock(Tower entity, AttributeBlock attributeBlock, AttackRangeTargetScanBlock targetScanBlock, 
            MissionMessenger missionMessenger, ITargetObserver targetObserver) : base(entity)
        {
            var context = new TowerStateContext(entity, this, attributeBlock, targetScanBlock, missionMessenger, targetObserver);
            var factory = new TowerStateFactory(context);
            CurrentState = factory.GetInitialState();
        }
    }
}
