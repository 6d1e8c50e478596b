using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Orx.Core.Domain;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units.BossFinal;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Host
{
    public partial class HostSession
    {
        /// <summary>
        /// The step the engine's frame would be: tick runs MonoService.Tick in steps of this many
        /// seconds.
        /// </summary>
        public const float TickStepSeconds = 0.1f;

        private float _missionTime;

        public MissionEnvironmentVariables Mission { get; private set; }

        /// <summary>
        /// won or lost once the mission's messenger said so, running while it goes on.
        /// </summary>
        public string MissionState { get; private set; }

        partial void RegisterMissionCommands()
        {
            _commands["mission"] = args =>
            {
                switch (args[1])
                {
                    case "start":
                        if (IsMissionRunning)
                        {
                            _output.WriteLine("mission: a mission is running; lose or end it first");
                            return;
                        }

                        StartMission();
                        break;
                    case "end":
                        EndMission();
                        break;
                    case "status":
                        if (Mission != null)
                        {
                            PrintMission();
                        }
                        else
                        {
                            _output.WriteLine("no mission; try mission start");
                        }

                        break;
                    default:
                        throw new FormatException();
                }
            };
            _commands["tick"] = args =>
            {
                var seconds = float.Parse(args[1], CultureInfo.InvariantCulture);
                if (RequireRunningMission())
                {
                    Tick(seconds);
                }
            };
            _commands["lose"] = _ =>
            {
                if (RequireRunningMission())
                {
                    Mission.MissionService.ForceLose();
                    PrintMission();
                }
            };
        }

        public bool IsMissionRunning => MissionState == "running";

        private bool RequireRunningMission()
        {
            if (!IsMissionRunning)
            {
                _output.WriteLine("no running mission; try mission start");
            }

            return IsMissionRunning;
        }

        /// <summary>
        /// Leaves the mission screen: the scope disposes its services (and does nothing if the
        /// mission already ended by a win or a loss).
        /// </summary>
        public void EndMission()
        {
            MissionScope.End();
            if (IsMissionRunning)
            {
                MissionState = "ended";
            }

            _output.WriteLine($"mission ended ({MissionState ?? "none started"})");
        }

        /// <summary>
        /// Starts the mission scope on the active mission node, or on the act's one mission node
        /// that can be activated; a question before it is left to the player.
        /// </summary>
        public void StartMission()
        {
            var campaignService = CampaignScope.CampaignService;
            var campaign = campaignService?.Campaign;
            if (campaign == null)
            {
                _output.WriteLine("mission: no campaign; try campaign start or campaign load");
                return;
            }

            if (campaign.ActiveNode?.Type != ActNodeType.Mission)
            {
                var nodes = campaign.ActiveAct?.Nodes.SelectMany(x => x)
                    .Where(x => x.Type == ActNodeType.Mission && x.State == ActNodeState.Inactive && campaign.CanActivateNode(x)).ToList();
                if (nodes == null || nodes.Count != 1)
                {
                    _output.WriteLine(nodes == null || nodes.Count == 0
                        ? "mission: no mission node can be activated"
                        : $"mission: choose one of the mission nodes {string.Join(", ", nodes.Select(x => x.Id))} with activate");
                    return;
                }

                if (!campaignService.TryActivateNode(nodes[0].Id))
                {
                    // A question before the node is the player's to answer; mission start then
                    // tries the node again.
                    _output.WriteLine($"mission: node {nodes[0].Id} {nodes[0].NodeCode} was not activated");
                    if (campaign.CurrentQuestion is { IsPassed: false })
                    {
                        PrintQuestion();
                    }
                    else
                    {
                        PrintCampaign();
                    }

                    return;
                }
            }

            MissionScope.Start(out var mission);
            Mission = mission;
            _missionTime = 0;
            MissionState = "running";
            var endObserver = new MissionEndObserver(this);
            mission.MissionMessenger.Register<WinEventArgs>(MissionEvent.Win, endObserver);
            mission.MissionMessenger.Register<LoseEventArgs>(MissionEvent.Lose, endObserver);
            mission.MissionMessenger.Register<UnitArrowStrikeEventArgs>(MissionEvent.UnitArrowStrike, endObserver);
            foreach (var tower in mission.CastleService.Towers)
            {
                tower.SetEventsMediator(new TowerView(mission.DamageService));
            }

            mission.MissionMessenger.OnTowerAdded += tower => tower.SetEventsMediator(new TowerView(mission.DamageService));
            // A damage effect (a puddle) gets its view as it lands; the view only hears that it ended.
            mission.MissionMessenger.OnDamageEffectActivated += (_, eventArgs) => eventArgs.DamageEffect.SetEventsMediator(new DamageEffectView());
            // Registrations reach the messenger's consumers on its next cache reset, which the
            // first tick would do; reset now so a loss before any tick is heard too.
            mission.MissionMessenger.ResetCache();
            // The engine makes a view for each unit it shows, when the mission screen opens and on
            // each spawn after. Once the views are set up the screen has the messenger replay what
            // the start put on the map and says the mission is initialised; the boss spawns then.
            AttachBorealViews();
            ShowUnitViews();
            EnsureBuildingViews();
            mission.MissionMessenger.MissionInitialised();
            var data = mission.MissionDataManager;
            _output.WriteLine($"mission {data.Mission.Code} started on node {campaign.ActiveNode.Id}, weather {data.Mission.Weather.Code}");
            PrintMission();
        }

        /// <summary>
        /// Runs the mission's time in fixed steps as the engine's frames would, and stops early
        /// once the mission is over.
        /// </summary>
        public void Tick(float seconds)
        {
            var steps = (int)Math.Round(seconds / TickStepSeconds);
            for (var step = 0; step < steps && MissionState == "running"; step++)
            {
                Mission.MonoService.Tick(1f, TickStepSeconds);
                MoveUnits(1f, TickStepSeconds);
                _missionTime += TickStepSeconds;
            }

            PrintMission();
        }

        /// <summary>
        /// The engine's part of movement: the unit views walk their units along the direction the
        /// unit's state gives, at the unit's speed, and hand the new position back. Bosses that
        /// jump or teleport move themselves; the final boss walks by its own steps.
        /// </summary>
        private void MoveUnits(float gameSpeed, float deltaTime)
        {
            foreach (var unit in MapUnits().ToList())
            {
                if (unit.AliveState == AliveState.Alive && unit is IMovingEntity movingEntity && !(unit is BossFinalUnit) &&
                    movingEntity.TryGetMoveMapDirection(out var direction) && direction != Vector3.zero)
                {
                    var position = MapHelper.ConvertV2ToV3(movingEntity.Position);
                    unit.UpdatePosition(position + direction.normalized * (movingEntity.Speed * gameSpeed * deltaTime));
                }
            }
        }

        /// <summary>
        /// The units on the map that have views: orx and bosses, the warriors of the camps, boreal
        /// units and caravans. The boss service keeps its boss after its death; a dead boss has
        /// left the map.
        /// </summary>
        public IEnumerable<IUnit> MapUnits()
        {
            var data = Mission.MissionDataManager;
            return data.Orx.Values.Cast<IUnit>()
                .Concat(data.Camps.Values.SelectMany(x => x.Units))
                .Concat(Mission.WarriorService.BorealUnits.Values)
                .Concat(data.CaravanUnits)
                .Concat(Mission.BossService.BossUnit is { AliveState: not AliveState.Dead } boss ? new IUnit[] { boss } : Array.Empty<IUnit>())
                .Distinct();
        }

        /// <summary>
        /// The code of the unit's current state as units shows it, or its alive state where it
        /// shows none.
        /// </summary>
        private static string StateName(IUnit unit)
        {
            var code = StateCode(unit);
            return code == "-" ? unit.AliveState.ToString() : code;
        }

        private void PrintMission()
        {
            var mission = Mission;
            var data = mission.MissionDataManager;
            var waves = mission.WaveService;
            _output.WriteLine($"time {_missionTime:0.0}s, {(mission.DayNightService.IsNight ? "night" : "day")}, " +
                              $"gold {mission.GoldService.CurrentGold}/{mission.GoldService.CurrentMaxGold}, " +
                              $"waves spawned {waves.SpawnedWaves.Count}/{waves.SpawnedWaves.Count + waves.WavesToSpawn.Count}, " +
                              $"orx {data.Orx.Count}, hand {data.HandCards.Count}, deck {data.DeckCards.Count}" +
                              (data.World.Fatigue > 0 ? $", fatigue {data.World.Fatigue}" : ""));
            var castleParts = data.CastleParts.Values.Select(x => $"{x.CurrentHealth}/{x.Health}");
            // The castle view shows the perks its runes and spells gave it.
            var castles = mission.CastleService.Castles.Values.Select(x => $"'{x.Title}'" +
                (x.Perks.Count > 0 ? $" perks [{string.Join(", ", x.Perks.Select(perk => perk.Code))}]" : ""));
            _output.WriteLine($"castle {string.Join(", ", castles)} health {string.Join(", ", castleParts)}; mission {MissionState}");
            var units = MapUnits().GroupBy(x => (x as BaseUnit)?.Data.Code ?? x.GetType().Name)
                .Select(kind => $"{kind.Key} {kind.Count()} (" +
                                string.Join(", ", kind.GroupBy(StateName).Select(x => $"{x.Key} {x.Count()}")) + ")")
                .ToList();
            _output.WriteLine($"units: {(units.Count > 0 ? string.Join("; ", units) : "none")}; " +
                              $"towers alive {mission.CastleService.Towers.Count(x => x.AliveState == AliveState.Alive)}/{mission.CastleService.Towers.Count()}");
        }

        /// <summary>
        /// Listens, as the mission screen does, for the messenger's win and lose events, and, as
        /// the unit views do, lands the arrows units shoot at once.
        /// </summary>
        private sealed class MissionEndObserver : BaseEntity,
            IMissionEventConsumer<WinEventArgs>, IMissionEventConsumer<LoseEventArgs>, IMissionEventConsumer<UnitArrowStrikeEventArgs>
        {
            private readonly HostSession _session;

            public MissionEndObserver(HostSession session) => _session = session;

            public void Consume(WinEventArgs eventArgs) => _session.MissionState = "won";

            public void Consume(LoseEventArgs eventArgs) => _session.MissionState = "lost";

            public void Consume(UnitArrowStrikeEventArgs eventArgs) =>
                _session.Mission.DamageService.Hit(eventArgs.Target.AimPosition, eventArgs.DamageInfo, eventArgs.Target);
        }

        private sealed class DamageEffectView : IDamageEffectEventMediator
        {
            public void EffectEnded() { }
            public void OnDisposed() { }
        }

        /// <summary>
        /// The engine's tower view: its arrow lands at once on the struck target.
        /// </summary>
        private sealed class TowerView : BuildingView, ITowerEventMediator
        {
            private readonly DamageService _damageService;

            public TowerView(DamageService damageService) => _damageService = damageService;

            public void OnStrike(IAttackTarget attackTarget, IArrowDamageInfo damageInfo)
            {
                if (damageInfo.DamageType != DamageType.Ray)
                {
                    _damageService.Hit(attackTarget.AimPosition, damageInfo, attackTarget);
                }
            }

            public void OnAttackBlocked() { }
            public void ElementChanged(ElementCode elementCode) { }
        }
    }
}
