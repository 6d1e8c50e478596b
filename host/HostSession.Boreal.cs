/*
 * Adds the boreal debug command, which prints a running mission's boreal units or its boreal
 * shops, and gives each boreal unit a view object so that the engine's unit events reach the host.
 * AttachBorealViews runs before every boreal command. It binds the existing units and, through a
 * camp-added handler, the unit of every later boreal camp. _borealViewsMission remembers the
 * mission already bound, so each mission is bound only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Host
{
    public partial class HostSession
    {
        /// <summary>
        /// The mission whose units last got views; a different or new mission makes
        /// AttachBorealViews bind again.
        /// </summary>
        private MissionEnvironmentVariables _borealViewsMission;

        partial void RegisterBorealCommands()
        {
            _commands["boreal"] = args =>
            {
                if (!RequireRunningMission())
                {
                    return;
                }

                // Views are attached before printing, so the units of the current mission have
                // them even if that mission started after the last boreal command.
                AttachBorealViews();
                if (args.Length == 1)
                {
                    PrintBorealUnits();
                    return;
                }

                // Only shops is a known subcommand; any other word throws FormatException.
                switch (args[1])
                {
                    case "shops":
                        foreach (var shop in Mission.BorealShopService.Shops.Values)
                        {
                            // Each shop is shown by its trading post's location, followed by the
                            // type and state of every product cell.
                            var cells = shop.ProductCells.Select(x => $"{x.Product.Type} {x.State}");
                            _output.WriteLine($"shop {shop.TradingPost.Location.X},{shop.TradingPost.Location.Y}: {string.Join(", ", cells)}");
                        }

                        break;
                    default:
                        throw new FormatException();
                }
            };
        }

        /// <summary>
        /// The engine's unit views for boreal units: each new boreal camp's unit gets a view (the
        /// mission's MoveUnits walks them).
        /// </summary>
        public void AttachBorealViews()
        {
            // Returning when the mission is the bound one keeps a second OnCampAdded handler from
            // being added for it.
            if (Mission == null || _borealViewsMission == Mission)
            {
                return;
            }

            var mission = Mission;
            _borealViewsMission = mission;
            foreach (var unit in mission.WarriorService.BorealUnits.Values)
            {
                unit.SetEventsMediator(new BorealUnitView(mission.HealService));
            }

            // The handler uses the captured mission, so that mission's heal service is used even
            // after Mission has moved on.
            mission.MissionMessenger.OnCampAdded += (_, e) =>
            {
                if (e.Camp is IBorealCamp borealCamp)
                {
                    borealCamp.Unit.SetEventsMediator(new BorealUnitView(mission.HealService));
                }
            };
        }

        private void PrintBorealUnits()
        {
            // The message is printed on an empty list; the loop then prints nothing.
            if (Mission.WarriorService.BorealUnits.Count == 0)
            {
                _output.WriteLine("no boreal units");
            }

            // Only BaseBorealUnit entries are printed, since the line reads members of that type.
            foreach (var unit in Mission.WarriorService.BorealUnits.Values.OfType<BaseBorealUnit>())
            {
                var level = BorealHelper.GetLevel(unit.Experience, GameDataManager, out _);
                // A dead unit shows - instead of its target type.
                var target = unit.AliveState == AliveState.Alive ? unit.TargetType.ToString() : "-";
                _output.WriteLine($"{unit.Data.Code} '{unit.UnitName}' {unit.AliveState} state {unit.CurrentState?.GetType().Name}, " +
                                  $"health {unit.CurrentHealth}/{unit.Health}, at {unit.Position.x:0.0},{unit.Position.y:0.0}, " +
                                  $"souls {unit.CollectedSouls}, experience {unit.Experience}, level {level}, " +
                                  $"weapon {unit.WeaponCode ?? "-"}, polish {unit.Perks.FirstOrDefault(x => x.PerkCategory == PerkCategory.WeaponPolish)?.Code ?? "-"}, potions {unit.EquippedHealPotions.Count}, target {target}");
            }
        }

        /// <summary>
        /// The engine's view of a boreal unit: a druid's heal arrow lands on its target at once.
        /// </summary>
        private sealed class BorealUnitView : UnitView, IBorealUnitEventsMediator
        {
            private readonly IHealService _healService;

            public BorealUnitView(IHealService healService) => _healService = healService;

            /// <summary>
            /// These events need no output here, so they do nothing.
            /// </summary>
            public void OnTargetChanged() { }
            public void SoulsCountAdded(int count) { }
            public void LevelUp() { }
            public override void OnDoctor(IHealInfo healInfo, IHealTarget target) => _healService.HealTarget(target, healInfo);
        }
    }
}
