/*
 * Lets bastions retaliate for a castle. Damage dealt by the castle's towers is summed, and a
 * percentage of that sum explodes over a fixed set of locations, followed by a cooldown. Tower
 * OnStrike events feed the running sum, and OnEntityDamaged raises a flag when the castle's squad
 * is hit. Consume, registered for DamagingTick, reads and then clears that flag each tick, so a
 * hit only counts if it lands between two ticks. Each explosion announces a cooldown counter on
 * every bastion combined in, and Disposed removes those counters and the tick registration.
 */
namespace Orx.Core.Domain.Buffs
{
    using System;
    using System.Collections.Generic;
    using Data;
    using EqualityComparers;
    using EventArguments;
    using GameData.Enums;
    using Messengers;
    using Orx.Core.Common;
    using Orx.Core.Domain.Buildings.TowerBuilding;
    using Orx.Core.Domain.Interfaces;
    using Services;
    using UnityEngine;

    public class BastionRevengeBuff : BaseEntity, IBuff, IConsumer<DamagingTickEventArgs, MissionEvent>, IDisposableConsumer
    {
        private readonly DamageService _damageService;
        private readonly MissionMessenger _missionMessenger;
        private readonly Castle _entity;
        private readonly Guid _entitySquadId;
        /// <summary>
        /// Holds every bastion whose data was combined in; the comparer decides which entries count
        /// as the same bastion.
        /// </summary>
        private readonly HashSet<ITileBuilding> _bastions = new HashSet<ITileBuilding>(new EntityEqualityComparer<ITileBuilding>());
        private readonly HashSet<Vector2> _locations;
        private readonly float _attackRange;
        private readonly float _timeToNextStrike;
        private float _percentOfDamage;
        private float _accumulatedDamage;
        private float _timeToNextStrikeLeft;
        private bool _damagedDuringTick;

        /// <inheritdoc />
        public string BuffGroupCode { get; }

        /// <inheritdoc />
        public int? SinglePriority => throw new NotSupportedException();

        /// <inheritdoc />
        public string StatusItemCode => null;

        /// <inheritdoc />
        public string EffectPrefabName => throw new NotSupportedException();

        /// <inheritdoc />
        public event EventHandler<EventArgs> OnEnded;

        public BastionRevengeBuff(
            BastionRevengeBuffData buffData,
            DamageService damageService,
            MissionMessenger missionMessenger)
        {
            _damageService = damageService;
            _missionMessenger = missionMessenger;
            _entity = buffData.Entity;
            // Cached so the damage handler compares squad ids without going through the castle
            // each time.
            _entitySquadId = _entity.Squad.Id;
            BuffGroupCode = buffData.BuffGroupCode;
            _percentOfDamage = buffData.PercentOfDamage / 100f;
            _attackRange = buffData.AttackRange;
            _timeToNextStrike = buffData.TimeToNextStrike;
            _locations = buffData.Locations;
            _bastions.Add(buffData.Bastion);

            foreach (Tower tower in _entity.Towers)
            {
                tower.OnStrike += this.TowerOnOnStrike;
            }

            missionMessenger.Register<DamagingTickEventArgs>(MissionEvent.DamagingTick, this);
            missionMessenger.OnEntityDamaged += this.OnEntityDamaged;
        }

        /// <inheritdoc />
        public void OnDawnStarted()
        {
        }

        /// <inheritdoc />
        public void OnDuskStarted()
        {
        }

        /// <inheritdoc />
        public void OnTick(float deltaTime)
        {
        }

        public void Consume(DamagingTickEventArgs eventArgs)
        {
            // The cooldown counts down in scaled time. At 0.5 s delta and game speed 2, one full
            // second is used. The tick on which it falls to zero or below does not explode; the
            // earliest blast is on the next tick.
            if (_timeToNextStrikeLeft > 0)
            {
                _timeToNextStrikeLeft -= eventArgs.DeltaTime * eventArgs.GameSpeed;
            }
            else if (_damagedDuringTick && _accumulatedDamage >= 1f)
            {
                // Fires only if the squad was hit since the last tick and at least one point of
                // tower damage has been gathered; otherwise the sum keeps growing.
                this.Explode(_accumulatedDamage);
                _timeToNextStrikeLeft = _timeToNextStrike;
                // The sum is reset only here. Tower strikes made during the cooldown are still
                // added, so they count toward the next blast.
                _accumulatedDamage = 0;
            }

            // Cleared on every tick, whatever branch ran, so only hits since the previous tick can
            // trigger a blast.
            _damagedDuringTick = false;
        }

        /// <inheritdoc />
        public void Combine(IBuffData buff)
        {
            if (buff is BastionRevengeBuffData bastionRevengeBuffData)
            {
                // Percentages add; attack range, cooldown and locations keep the values from the
                // first data.
                _percentOfDamage += bastionRevengeBuffData.PercentOfDamage / 100f;
                _bastions.Add(bastionRevengeBuffData.Bastion);
            }
        }

        /// <inheritdoc />
        public void CombineAreaBuffs(List<IBuffData> allAreaBuffs)
        {
        }

        private void TowerOnOnStrike(object sender, StrikeEventArgs eventArgs)
        {
            _accumulatedDamage += eventArgs.DamageInfo.Damage;
        }

        private void OnEntityDamaged(object sender, EntityDamagedEventArgs eventArgs)
        {
            if (eventArgs.AttackTarget.Squad.Id == _entitySquadId)
            {
                _damagedDuringTick = true;
            }
        }

        private void Explode(float accumulatedDamage)
        {
            // Worked example: 57 accumulated damage at 0.3 gives 17.1, which rounds up to 18.
            int damage = (int)Math.Ceiling(accumulatedDamage * _percentOfDamage);
            ExplodeDamageInfo info = new ExplodeDamageInfo(damage, _attackRange, _entity);
            _damageService.Explode(_locations, info);

            foreach (ITileBuilding bastion in _bastions)
            {
                // Each bastion gets a counter for the full cooldown length, so the counters start
                // in step with the reset cooldown.
                _missionMessenger.Invoke(new BuildingCooldownCounterCreatedEventArgs(
                    bastion.Id,
                    bastion.Location,
                    _timeToNextStrike,
                    "cooldown_counter_icons/time_to_revenge"));
            }
        }

        protected override void Disposed()
        {
            base.Disposed();

            // Removes the counter from every bastion, since each may still show one from the last
            // explosion.
            foreach (ITileBuilding bastion in _bastions)
            {
                _missionMessenger.Invoke(new BuildingCooldownCounterRemovedEventArgs(bastion.Id));
            }

            _missionMessenger.Remove(MissionEvent.DamagingTick, this);
        }
    }
}
