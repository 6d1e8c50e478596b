/*
 * Makes a castle strike back when it loses a piece. When one of its parts or towers is destroyed,
 * an explosion goes off at that piece's location, dealing a share of the castle's current health
 * as damage within a range. The constructor subscribes one handler to the OnDestroyed event of
 * each part and tower the castle holds at that moment. Dispose unsubscribes the handler from
 * whatever the castle holds when it runs. Combine stacks more copies by adding their percentages
 * and keeping the largest range.
 */
namespace Orx.Core.Domain.Buffs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Extensions;
    using Data;
    using GameData.Enums;
    using Orx.Core.Domain.Buildings.TowerBuilding;
    using Orx.Core.Domain.Interfaces;
    using Services;
    using UnityEngine;

    public class BastionBranderBuff : IBuff
    {
        private readonly DamageService _damageService;
        private readonly Castle _castle;
        private float _attackRange;
        private float _healthBasedDamagePercentageMultiplier;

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

        public BastionBranderBuff(BastionBranderBuffData buffData, DamageService damageService)
        {
            _damageService = damageService;

            BuffGroupCode = buffData.BuffGroupCode;
            _castle = buffData.Castle;
            _attackRange = buffData.AttackRange;
            // Stored as a fraction, so a setting of 25 becomes 0.25.
            _healthBasedDamagePercentageMultiplier = buffData.HealthBasedDamagePercentage / 100f;

            foreach (CastlePart castleFragment in buffData.Castle.CastleParts)
            {
                castleFragment.OnDestroyed += this.OnCastleFragmentDestroyed;
            }

            foreach (Tower tower in buffData.Castle.Towers)
            {
                tower.OnDestroyed += this.OnCastleFragmentDestroyed;
            }
        }

        /// <inheritdoc />
        public void OnTick(float deltaTime)
        {
        }

        /// <inheritdoc />
        public void Combine(IBuffData buff)
        {
            if (buff is BastionBranderBuffData bastionBranderBuffData)
            {
                // Percentages add rather than compound: 0.25 plus a combined 10 gives 0.35, so
                // each explosion then deals 35% of current castle health.
                _healthBasedDamagePercentageMultiplier += bastionBranderBuffData.HealthBasedDamagePercentage / 100f;
                // Only the widest range survives; combining a shorter range changes nothing.
                _attackRange = Math.Max(_attackRange, bastionBranderBuffData.AttackRange);
            }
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
        public void CombineAreaBuffs(List<IBuffData> allAreaBuffs)
        {
        }

        /// <summary>
        /// Parts and towers share this handler, so the sender's runtime type picks which collection
        /// to search. A sender of any other type is ignored.
        /// </summary>
        private void OnCastleFragmentDestroyed(object sender, EventArgs e)
        {
            if (sender is CastlePart castleFragment)
            {
                this.ExplodeAtDestroyedFragmentLocation(_castle.CastleParts, castleFragment);
            }
            else if (sender is Tower tower)
            {
                this.ExplodeAtDestroyedFragmentLocation(_castle.Towers, tower);
            }
        }

        /// <summary>
        /// Explodes once, at the first element equal to the destroyed piece. If the piece is no
        /// longer in the castle's collection, no explosion happens.
        /// </summary>
        private void ExplodeAtDestroyedFragmentLocation<T>(IEnumerable<T> castleFragments, T destroyedFragment)
            where T : IEntityWithLocation
        {
            foreach (var fragment in castleFragments)
            {
                if (object.Equals(fragment, destroyedFragment))
                {
                    this.Explode(fragment.Location);
                    break;
                }
            }
        }

        private void Explode(Common.Point location)
        {
            // The damage service takes a set of locations, so the single point is wrapped in a
            // one-element set.
            var locations = new HashSet<Vector2> { location.ToV2() };
            // Damage uses castle health at the moment of the blast, not at buff creation. For
            // example, health 830 with multiplier 0.35 gives 290.5, which rounds up to 291.
            int damage = (int)Math.Ceiling(_castle.Health * _healthBasedDamagePercentageMultiplier);
            ExplodeDamageInfo info = new ExplodeDamageInfo(damage, _attackRange, _castle);
            _damageService.Explode(locations, info);
        }

        /// <summary>
        /// Pieces added to the castle after construction were never subscribed, so unsubscribing
        /// them here has no effect.
        /// </summary>
        public void Dispose()
        {
            foreach (CastlePart castleFragment in _castle.CastleParts)
            {
                castleFragment.OnDestroyed -= this.OnCastleFragmentDestroyed;
            }

            foreach (Tower tower in _castle.Towers)
            {
                tower.OnDestroyed -= this.OnCastleFragmentDestroyed;
            }
        }
    }
}
