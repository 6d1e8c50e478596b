using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.Domain.Units.BerserkGigaOrxBehavior;
using Orx.Core.Domain.Units.GigaOrx;
using Orx.Core.Domain.Units.BossTrixturgh;
using Orx.Core.Domain.Units.BossFinal;
using Orx.Core.Domain.Units.Caravan;
using Orx.Core.Domain.Units.Monster;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Helpers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Host
{
    public partial class HostSession
    {
        partial void RegisterUnitCommands()
        {
            _commands["units"] = _ =>
            {
                if (Mission == null)
                {
                    _output.WriteLine("no mission; try mission start");
                    return;
                }

                foreach (var line in DescribeUnits())
                {
                    _output.WriteLine(line);
                }
            };
            _commands["move"] = args =>
            {
                if (!RequireRunningMission())
                {
                    return;
                }

                // The camp screen offers the camp's move locations, each one it can pay or not, and
                // moves the camp to the one it is dropped on.
                var camp = Mission.MissionDataManager.Camps.Values.FirstOrDefault(x => x.Location == new Point(int.Parse(args[1]), int.Parse(args[2])));
                var locations = camp?.GetMoveLocations() ?? Array.Empty<CampMoveLocation>();
                var gold = Mission.GoldService.CurrentGold;
                if (args.Length == 3)
                {
                    _output.WriteLine(camp == null ? $"move: no camp at {args[1]} {args[2]}" : "the camp moves to: " +
                        string.Join(", ", locations.Select(x => $"{x.Location.X} {x.Location.Y}{(x.CanMove(gold) ? "" : " (too dear)")}")));
                    return;
                }

                var to = new Point(int.Parse(args[3]), int.Parse(args[4]));
                if (locations.FirstOrDefault(x => x.Location == to) is not { } location || !location.CanMove(gold))
                {
                    _output.WriteLine($"move: the camp at {args[1]} {args[2]} cannot move to {args[3]} {args[4]}; try move {args[1]} {args[2]}");
                    return;
                }

                camp.TryMove(to);
                _output.WriteLine($"moved the camp to {to.X} {to.Y}; gold {gold} -> {Mission.GoldService.CurrentGold}");
            };
        }

        private void ShowUnitViews()
        {
            foreach (var unit in Mission.MissionDataManager.Orx.Values.OfType<IUnit>()
                         .Concat(Mission.MissionDataManager.Camps.Values.SelectMany(x => x.Units)))
            {
                ShowUnitView(unit);
            }

            Mission.MissionMessenger.OnUnitSpawned += ShowUnitView;
        }

        private void ShowUnitView(IUnit unit)
        {
            // A boreal unit gets its own view with its camp (AttachBorealViews).
            if (unit is IBorealUnit)
            {
                return;
            }

            unit.SetEventsMediator(new UnitView());
            // The unit view shows the effect of each buff the unit carries (a poison's green cloud, ...).
            var buffs = _unitBuffs[unit] = new List<IBuff>();
            unit.OnBuffAdded += buffs.Add;
            unit.OnBuffRemoved += buff => buffs.Remove(buff);
            if (unit is GigaOrxUnit giga)
            {
                PlayTransformations(giga, Mission.MissionMessenger);
            }

            if (unit is BossTrixturghUnit trixturgh)
            {
                // The boss view shows the card it steals.
                trixturgh.OnCardStolen += (_, eventArgs) => _output.WriteLine($"boss stole card {eventArgs.CardGuid}");
            }

            if (unit is BossFinalUnit final)
            {
                PlayFinalBossMoves(final, Mission.MissionMessenger);
            }

            // Caravans and monsters are not among the map units the host walks; their views walk them.
            if (unit is CaravanUnit caravan)
            {
                Walk(caravan, caravan.TryGetMoveMapDirection, Mission.MissionMessenger);
            }

            if (unit is MonsterUnit monster)
            {
                Walk(monster, monster.TryGetMoveMapDirection, Mission.MissionMessenger);
            }
        }

        private delegate bool TryGetDirection(out UnityEngine.Vector3 direction);

        /// <summary>
        /// The view walks its unit each frame along the direction its state gives, at its speed,
        /// as the host walks the orx and warriors.
        /// </summary>
        private static void Walk(BaseUnit unit, TryGetDirection tryGetDirection, MissionMessenger messenger)
        {
            messenger.OnDamageTickEnded += (_, _) =>
            {
                if (unit.AliveState == Orx.Core.Domain.Enums.AliveState.Alive &&
                    tryGetDirection(out var direction) && direction != UnityEngine.Vector3.zero)
                {
                    var position = MapHelper.ConvertV2ToV3(unit.Position);
                    unit.UpdatePosition(position + direction.normalized * (unit.Speed * TickStepSeconds));
                }
            };
        }

        /// <summary>
        /// The final boss view: once the boss leaves its castle it plays the phase change (here:
        /// until the next frame's damage tick) and tells the unit; each walk step it walks the
        /// boss frame by frame along the step's tiles, reaching the last in PathStepTime, and then
        /// tells the unit the walk ended. The boss's states give no direction of their own
        /// (TryGetMoveMapDirection is not supported): the step's tiles give it.
        /// </summary>
        private static void PlayFinalBossMoves(BossFinalUnit final, MissionMessenger messenger)
        {
            void After(float seconds, Action action)
            {
                EventHandler played = null;
                played = (_, _) =>
                {
                    seconds -= TickStepSeconds;
                    if (seconds <= 0)
                    {
                        messenger.OnDamageTickEnded -= played;
                        action();
                    }
                };
                messenger.OnDamageTickEnded += played;
            }

            final.OnStateChanged += (_, eventArgs) =>
            {
                if (eventArgs.OldState is IState<BossFinalStateCode> { Code: BossFinalStateCode.SittingInCastle } &&
                    eventArgs.State is IState<BossFinalStateCode> { Code: BossFinalStateCode.Aggression })
                {
                    After(0, final.FinishChangePhase);
                }
            };
            final.OnStartWalking += (_, eventArgs) =>
            {
                var start = final.Position;
                var startPoint = start.ToPoint();
                var end = eventArgs.Path.OrderBy(x => System.Math.Abs(x.X - startPoint.X) + System.Math.Abs(x.Y - startPoint.Y)).Last().ToV2();
                var walked = 0f;
                EventHandler step = null;
                step = (_, _) =>
                {
                    walked = System.Math.Min(walked + TickStepSeconds, final.PathStepTime);
                    if (final.AliveState != Orx.Core.Domain.Enums.AliveState.Alive)
                    {
                        messenger.OnDamageTickEnded -= step;
                        return;
                    }

                    final.UpdatePosition(MapHelper.ConvertV2ToV3(start + (end - start) * (walked / final.PathStepTime)));
                    if (walked >= final.PathStepTime)
                    {
                        messenger.OnDamageTickEnded -= step;
                        final.EndWalk();
                    }
                };
                messenger.OnDamageTickEnded += step;
            };
        }

        /// <summary>
        /// The giga orx view plays the transformation when the unit turns berserk and, once it
        /// has played (here: at the end of the next frame's damage tick), tells the unit.
        /// </summary>
        private static void PlayTransformations(GigaOrxUnit giga, MissionMessenger messenger)
        {
            giga.OnStateChanged += (_, eventArgs) =>
            {
                if (eventArgs.State is IState<BerserkGigaOrxUnitStateCode> { Code: BerserkGigaOrxUnitStateCode.Transformation })
                {
                    EventHandler played = null;
                    played = (_, _) =>
                    {
                        messenger.OnDamageTickEnded -= played;
                        giga.ActivateBerserk();
                    };
                    messenger.OnDamageTickEnded += played;
                }
            };
        }

        /// <summary>
        /// One line per orx, camp unit, wonder monster and tower of the mission: its kind, code, state code, alive
        /// state and health, and a unit's position, as the unit views would show them.
        /// </summary>
        public IEnumerable<string> DescribeUnits()
        {
            var data = Mission.MissionDataManager;
            foreach (var orx in data.Orx.Values)
            {
                yield return Describe("orx", orx);
            }

            foreach (var unit in data.Camps.Values.SelectMany(x => x.Units))
            {
                yield return Describe("warrior", unit);
            }

            foreach (var monster in Mission.WonderService.Wonders.OfType<Orx.Core.Domain.Wonders.IWonderWithMonsterCamp>().SelectMany(x => x.Camp.Units))
            {
                yield return Describe("monster", monster);
            }

            foreach (var tower in Mission.CastleService.Towers)
            {
                yield return Describe("tower", tower);
            }

            foreach (var building in data.Buildings.Values.Concat<IBuilding>(data.BuildingCastles.Values))
            {
                yield return Describe("building", building);
            }
        }

        private readonly Dictionary<IUnit, List<IBuff>> _unitBuffs = new();

        private string Describe(string kind, object entity)
        {
            var code = entity is IUnit unit ? unit.Data.Code : (entity as Orx.Core.Domain.Buildings.TowerBuilding.Tower)?.BuildingModel.Code
                ?? ((entity as IBuilding)?.BuildingModel as IBuildingModel<string>)?.Code;
            var health = entity is IAliveEntity alive ? $"{alive.AliveState} {alive.CurrentHealth}/{alive.Health}" +
                (alive.Shield > 0 ? $" shield {alive.CurrentShield}/{alive.Shield}" : "") : "";
            // A tower shows what its own members tell: whether its attack is blocked, whether a target is in range, its range.
            var state = entity is Orx.Core.Domain.Buildings.TowerBuilding.Tower tower
                ? (tower.IsAttackBlocked ? "attack blocked" : tower.HasTargetInAttackRange() ? "target in range" : "no target") + $", range {tower.AttackRange:0.##}"
                : StateCode(entity);
            var at = entity is IUnit located ? $" at {located.Position.x:0.0},{located.Position.y:0.0}" : "";
            // The unit view shows an unseen unit faded and the perks the unit carries; the units that
            // can never hide (bosses but the final one, caravans, totems, monsters) answer no reveal state.
            var invisible = entity is IUnit and IInvisibleEntity unseen and
                not (Orx.Core.Domain.Units.BaseBoss.BaseRegularBoss or CaravanUnit or Orx.Core.Domain.Units.AgroTotem.AgroTotemUnit or MonsterUnit) ? (unseen.IsInvisible ? " invisible" : "") + (unseen.IsRevealed ? " revealed" : "") : "";
            var perks = entity is IEntityWithPerks { Perks.Count: > 0 } withPerks ? $" perks [{string.Join(", ", withPerks.Perks.Select(x => x.Code))}]" : "";
            var buffs = entity is IUnit buffed && _unitBuffs.TryGetValue(buffed, out var list) && list.Count > 0
                ? $" buffs [{string.Join(", ", list.Select(x => x.BuffGroupCode).Distinct())}]" : "";
            // The unit view shows the flag of a contract on the unit.
            var contract = entity is IContractTarget target && target.GetContract() != null ? " contract" : "";
            // The warrior and archer orx views walk and strike at the unit's speed and attack rate.
            var pace = entity is (BaseWarrior or ArcherOrxUnit) and BaseUnit paced
                ? $" speed {paced.Speed:0.##} rpm {paced.GetAttributeValue<float>(AttributeEnum.AttackRpm):0.##}" : "";
            return $"{kind} {entity.GetType().Name} {code}: {state} {health}{at}{pace}{invisible}{perks}{buffs}{contract}";
        }

        /// <summary>
        /// The code of the entity's current state (the State&lt;TCode&gt;.Code the views switch on);
        /// "-" for an entity that shows no state, as a tower (its view hears only strikes).
        /// </summary>
        public static string StateCode(object entity)
        {
            var state = entity.GetType().GetProperty("CurrentState")?.GetValue(entity);
            return state?.GetType().GetProperty("Code")?.GetValue(state)?.ToString() ?? "-";
        }

        /// <summary>
        /// The engine's unit view: it only shows what the unit tells it.
        /// </summary>
        private class UnitView : IUnitEventsMediator
        {
            public void OnDynamicColliderStatusChanged(bool colliderIsActive) { }
            public void OnLocationChanged(Orx.Core.Common.Point location) { }
            public virtual void OnDoctor(IHealInfo healInfo, IHealTarget target) { }
            public void RemovePrefab() { }
            public void RemovePrefab2D() { }
            public void TryDrawEffect(string effectPrefab) { }
            public void HideEffect(string effectPrefab) { }
            public void BecomeContractFlagCarrier() { }
            public void RemoveContractFlag() { }
            public void OnObstacleColliderStatusChanged(bool colliderIsActive) { }
            public void OnRevealed() { }
            public void OnRestored() { }
            public void OnResurrected() { }
            public void OnDestroyed() { }
            public void OnForceDestroyed() { }
            public void OnHealed() { }
            public void OnDisposed() { }
        }
    }
}
