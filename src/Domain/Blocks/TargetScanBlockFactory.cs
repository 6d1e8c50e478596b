/*
 * Builds the target scan block for a unit, sharing one target observer and game data manager
 * across every block it creates. Create takes the search interval from the orx or warrior setting,
 * then picks the block class from the BehaviourMode attribute. CreateForBoreal picks by the boreal
 * unit's UnitType and uses the boreal search interval for every block it builds. Both throw
 * NotSupportedException for any value outside their cases.
 */
using Orx.Core.Domain.Blocks.BorealTargetScanBlock;
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.DefaultBoreal;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using System;
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.Archer;
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid;
using Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue;
using Orx.Core.Domain.Units;
using Orx.Core.Domain.Units.MedevacOrxBehaviour;

namespace Orx.Core.Domain.Blocks
{
    public class TargetScanBlockFactory
    {
        /// <summary>
        /// Source of the search-interval settings, read on each Create call rather than at
        /// construction.
        /// </summary>
        private readonly IGameDataManager _gameDataManager;
        private readonly ITargetObserver _targetObserver;
        /// <summary>
        /// The wonder, combat and relic observers are used only by the boreal scan blocks.
        /// </summary>
        private readonly WonderTargetObserver _wonderTargetObserver;
        private readonly IBorealCombatObserver _borealCombatObserver;
        private readonly IRelicSlotObserver _relicSlotObserver;

        public TargetScanBlockFactory(IGameDataManager gameDataManager, ITargetObserver targetObserver, 
            WonderTargetObserver wonderTargetObserver, IBorealCombatObserver borealCombatObserver,
            IRelicSlotObserver relicSlotObserver)
        {
            _gameDataManager = gameDataManager;
            _targetObserver = targetObserver;
            _wonderTargetObserver = wonderTargetObserver;
            _borealCombatObserver = borealCombatObserver;
            _relicSlotObserver = relicSlotObserver;
        }
        
        /// <summary>
        /// isOrx only chooses the search interval, while the block class comes from BehaviourMode.
        /// For example, isOrx true with mode DefaultWarrior yields an AgrRangeSquadTargetScanBlock
        /// using OrxTargetSearchRateSec.
        /// </summary>
        public ITargetScanBlock<ITarget> Create(IDamageSource entity, 
            bool isActive, bool isOrx,
            AttributeBlock attributeBlock, IPositionBlock positionBlock)
        {
            float searchRateSec;

            if (isOrx)
                searchRateSec = _gameDataManager.Settings.OrxTargetSearchRateSec;
            else
                searchRateSec = _gameDataManager.Settings.WarriorTargetSearchRateSec;
            
            // The mode comes from the attribute block, whereas StateBlockFactory switches on the
            // entity's StateSet.
            var behaviour = attributeBlock.GetAttributeValue<BehaviourMode>(AttributeEnum.BehaviourMode);
            switch (behaviour)
            {
                // These four modes share the squad scan with the default filter.
                case BehaviourMode.DefaultOrx:
                case BehaviourMode.DefaultWarrior:
                case BehaviourMode.TrojanOrx:
                case BehaviourMode.DemolisherOrx:
                    return new AgrRangeSquadTargetScanBlock(entity, isActive, attributeBlock,
                        positionBlock, _targetObserver, searchRateSec);
                // Fortified warriors scan for single attack targets within AgrRange rather than
                // squads.
                case BehaviourMode.FortifiedWarrior:
                    return new AgrRangeTargetScanBlock(entity, isActive, attributeBlock,
                        positionBlock, _targetObserver, searchRateSec);
                // GigaBerserk, TitanBreaker and BountyHunter each get a dedicated scan class with
                // the same constructor arguments.
                case BehaviourMode.GigaBerserk:
                    return new NonDamageReAgrTargetScanBlock(entity, isActive, attributeBlock,
                        positionBlock, _targetObserver, searchRateSec);
                case BehaviourMode.TitanBreaker:
                    return new MaxHealthSquadTargetScanBlock(entity, isActive, attributeBlock,
                        positionBlock, _targetObserver, searchRateSec);
                case BehaviourMode.BountyHunter:
                    return new MinHealthSquadTargetScanBlock(entity, isActive, attributeBlock,
                        positionBlock, _targetObserver, searchRateSec);
                // EmptyTargetScanBlock takes no arguments, so isActive, the entity and the search
                // interval are all dropped for idle warriors.
                case BehaviourMode.IdleWarrior:
                    return new EmptyTargetScanBlock();
                case BehaviourMode.MedevacOrx:
                    // The cast to MedevacOrxUnit throws InvalidCastException if the entity is any
                    // other type.
                    return new MedevacTargetScanBlock((MedevacOrxUnit) entity, isActive, attributeBlock, positionBlock,
                        _targetObserver, searchRateSec);
                default:
                    throw new NotSupportedException($"Behaviour {behaviour} is not supported by TargetScanBlockFactory!");
            }
        }

        /// <summary>
        /// isActive is forwarded to every block, and the interval always comes from
        /// BorealTargetSearchRateSec.
        /// </summary>
        public IBorealTargetScanBlock CreateForBoreal(IBorealUnit borealUnit, bool isActive)
        {
            switch (borealUnit.Data.UnitType)
            {
                // Boreal warriors and mages share the default boreal scan block.
                case UnitType.BorealWarrior:
                case UnitType.BorealMage:
                    return new DefaultBorealTargetScanBlock(borealUnit, isActive, _targetObserver,
                        _wonderTargetObserver, _relicSlotObserver, _gameDataManager.Settings.BorealTargetSearchRateSec);
                case UnitType.BorealArcher:
                    // The archer, druid and rogue cases cast to their concrete unit types, which
                    // throws InvalidCastException on a mismatch.
                    return new BorealArcherTargetScanBlock((BorealArcherUnit) borealUnit, isActive, _targetObserver,
                        _wonderTargetObserver, _relicSlotObserver, _gameDataManager.Settings.BorealTargetSearchRateSec);
                case UnitType.BorealDruid:
                    // Only the druid block receives the boreal combat observer.
                    return new BorealDruidTargetScanBlock((BorealDruidUnit) borealUnit, isActive, _targetObserver, 
                        _wonderTargetObserver, _borealCombatObserver, _relicSlotObserver, _gameDataManager.Settings.BorealTargetSearchRateSec);
                case UnitType.BorealRogue:
                    return new BorealRogueTargetScanBlock((BorealRogueUnit) borealUnit, isActive, _targetObserver,
                        _wonderTargetObserver, _relicSlotObserver, _gameDataManager.Settings.BorealTargetSearchRateSec);
                default:
                    throw new NotSupportedException($"Boreal unit type {borealUnit.Data.UnitType} is not supported by TargetScanBlockFactory!");
            }
        }
    }
}
