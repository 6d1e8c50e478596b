/*
 * Defines a sealed camp unit that adds no state or behaviour of its own. Its constructor forwards
 * every dependency unchanged to BaseWarrior and fixes the two flags after the squad to false, so
 * all of its fighting, movement and targeting comes from the base class.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain
{
    public sealed class IllusionaryWarrior : BaseWarrior, ICampUnit
    {
        /// <summary>
        /// Arguments reach the base in the same order they are received. Callers cannot choose the
        /// two boolean base parameters, which are always false for this type, so any change in
        /// behaviour must be made in BaseWarrior or by adding an override here.
        /// </summary>
        public IllusionaryWarrior(
            IUnitData unitData,
            Cell position,
            Cell orderedPosition,
            ICamp camp,
            IUnitSquad unitSquad,
            MissionMessenger missionMessenger,
            IGameDataManager gameDataManager,
            ITargetObserver targetObserver,
            MissionStatisticService missionStatisticService,
            ItemService itemService,
            IPerkService perkService,
            IDamageForwardService damageForwardService,
            PathService pathService,
            IDayNightService dayNightService,
            ChainHitService chainHitService,
            IBuffFactory buffFactory,
            IBuffService buffService,
            RevealObserver revealObserver,
            DamageService damageService,
            TargetScanBlockFactory targetScanBlockFactory,
            ITickObserver tickObserver,
            IDeathObserver deathObserver
        ) : base(
            unitData,
            position,
            orderedPosition,
            camp,
            unitSquad,
            false,
            false,
            missionMessenger,
            gameDataManager,
            targetObserver,
            missionStatisticService,
            itemService,
            perkService,
            damageForwardService,
            pathService,
            dayNightService,
            chainHitService,
            buffFactory,
            buffService,
            revealObserver,
            damageService,
            targetScanBlockFactory,
            tickObserver,
            deathObserver
        )
        {
        }
    }
}
