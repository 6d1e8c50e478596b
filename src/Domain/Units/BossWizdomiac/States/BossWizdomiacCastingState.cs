/*
 * Cast spawns one unit of the code set in the boss settings on a free position. That position must
 * avoid both the spawned units and the cells connected to the preparing corner. The new units are
 * then reported through the mission messenger.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseBoss.States;
using Orx.Core.Domain.Units.DefaultOrx;
using System.Linq;
using Orx.Core.Domain.Units.BaseBoss;

namespace Orx.Core.Domain.Units.BossWizdomiac.States
{
    public class BossWizdomiacCastingState : RegularBossCastingState
    {

        public BossWizdomiacCastingState(RegularBossStateContext context, IRegularBossStateFactory factory)
                : base(context, factory)
        {
        }

        protected override void Cast()

        {
            var settings = Context.BossService.BossModel.Settings;
            var unitCode = settings["SpawnUnitCode"];

            // Union joins the spawned units' locations with the corner's connected cells and drops
            // any duplicates.
            var excludedPoints = Context.Unit.SpawnedUnits.Select(x => x.Location)
                .Union(Context.Unit.PreparingCorner.GetConnectedLocation());

            var location = Context.BossService.GetFreePositionOnSpawnUnit(excludedPoints);

            // When no free position exists, nothing is spawned and no spawn message is sent.
            if (location == null) return;
            var units = Context.OrxService.SpawnOnCurse(unitCode, 1, location.Value);
            Context.MissionMessenger.BossUnitsSpawned(units);
        }
    }
}
