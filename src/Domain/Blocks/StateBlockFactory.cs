/*
 * Picks a unit state block from the entity's StateSet, with one Create overload per unit family.
 * The overloads are for boreal camp units needing game data, warrior camp units needing the
 * day-night service, and orx units needing the perk service. The first two overloads differ only
 * in their last parameter type, which decides which one the compiler binds. Each overload throws
 * NotSupportedException for any StateSet it does not list, so a set accepted by one overload still
 * fails in another.
 */
using System;
using Orx.Core.Domain.Blocks.BorealTargetScanBlock;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Blocks
{
    public static class StateBlockFactory
    {
        /// <summary>
        /// Boreal camp units: the entity is cast to Units.IBorealUnit, which throws
        /// InvalidCastException if the unit does not implement it.
        /// </summary>
        public static IUnitStateBlock Create(ICampUnit entity, AttributeBlock attributeBlock,
            MissionMessenger missionMessenger, ITargetObserver targetObserver, PathService pathService,
            IGameDataManager gameDataManager)
        {
            switch (entity.StateSet)
            {
                case StateSet.DefaultBorealUnit:
                    return new DefaultBorealUnitStateBlock((Units.IBorealUnit) entity, attributeBlock, missionMessenger,
                        pathService, targetObserver, gameDataManager);
                case StateSet.BorealDruidUnit:
                    return new BorealDruidUnitStateBlock((Units.IBorealUnit) entity, attributeBlock, missionMessenger,
                        pathService, targetObserver, gameDataManager);
                default:
                    // An unmapped StateSet fails here at creation rather than leaving the unit
                    // without a state block.
                    throw new NotSupportedException($"Behaviour {entity.StateSet} is not supported by TargetScanBlockFactory!");
            }
        }
        
        /// <summary>
        /// Accepts only DefaultWarrior, FortifiedWarrior and IdleWarrior. Only the fortified block
        /// uses dayNightService.
        /// </summary>
        public static IUnitStateBlock Create(ICampUnit entity, AttributeBlock attributeBlock,
            MissionMessenger missionMessenger, ITargetObserver targetObserver, PathService pathService,
            IDayNightService dayNightService)
        {
            switch (entity.StateSet)
            {
                case StateSet.DefaultWarrior:
                    return new DefaultWarriorStateBlock(entity, attributeBlock, missionMessenger, pathService,
                        targetObserver);
                // FortifiedWarriorStateBlock takes targetObserver and dayNightService before
                // pathService, unlike the other warrior blocks.
                case StateSet.FortifiedWarrior:
                    return new FortifiedWarriorStateBlock(entity, attributeBlock, missionMessenger, targetObserver,
                        dayNightService, pathService);
                case StateSet.IdleWarrior:
                    return new IdleWarriorStateBlock(entity, attributeBlock, missionMessenger, pathService,
                        targetObserver);
                default:
                    throw new NotSupportedException($"Behaviour {entity.StateSet} is not supported by TargetScanBlockFactory!");
            }
        }
        
        /// <summary>
        /// Orx units: perkService is passed only to the GigaBerserk block.
        /// </summary>
        public static IUnitStateBlock Create(IBaseOrxUnit entity, AttributeBlock attributeBlock,
            MissionMessenger missionMessenger, ITargetObserver targetObserver, PathService pathService, IPerkService perkService)
        {
            switch (entity.StateSet)
            {
                case StateSet.DefaultOrx:
                    // The orx blocks take pathService before missionMessenger, the reverse of the
                    // warrior constructors.
                    return new DefaultOrxStateBlock(entity, attributeBlock, pathService, missionMessenger,
                        targetObserver);
                case StateSet.GigaBerserk:
                    return new BerserkGigaOrxStateBlock(entity, attributeBlock, pathService, missionMessenger,
                        targetObserver, perkService);
                case StateSet.TrojanOrx:
                    return new TrojanOrxStateBlock(entity, attributeBlock, pathService, missionMessenger,
                        targetObserver);
                case StateSet.DemolisherOrx:
                    // The demolisher block is the only orx block built without the target
                    // observer.
                    return new DemolisherOrxStateBlock(entity, attributeBlock, pathService, missionMessenger);
                case StateSet.MedevacOrx:
                    return new MedevacOrxStateBlock(entity, attributeBlock, pathService, missionMessenger, targetObserver);
                default:
                    throw new NotSupportedException($"Behaviour {entity.StateSet} is not supported by TargetScanBlockFactory!");
            }
        }
    }
}
