/*
 * Bundles the tower with the blocks and services its states need. Every member is assigned once in
 * the constructor and exposed read-only. TowerStateFactory passes this one context to every state
 * it creates.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Buildings.TowerBuilding.States;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Buildings.TowerBuilding
{
    public class TowerStateContext : IBaseTargetActionStateContext<Tower>, IBaseDeadStateContext<Tower>
    {
        public Tower Entity { get; }
        
        /// <summary>
        /// States perform transitions by calling ChangeState on this block, as
        /// TowerDeactivatedState does.
        /// </summary>
        public IStateBlock StateBlock { get; }

        public AttributeBlock AttributeBlock { get; }
        public AttackRangeTargetScanBlock TargetScanBlock { get; }
        public MissionMessenger MissionMessenger { get; }
        public ITargetObserver TargetObserver { get; }

        public TowerStateContext(Tower entity, IStateBlock stateBlock, AttributeBlock attributeBlock, AttackRangeTargetScanBlock targetScanBlock, 
            MissionMessenger missionMessenger, ITargetObserver targetObserver)
        {
            Entity = entity;
            AttributeBlock = attributeBlock;
            TargetScanBlock = targetScanBlock;
            MissionMessenger = missionMessenger;
            TargetObserver = targetObserver;
            StateBlock = stateBlock;
        }
    }
}
