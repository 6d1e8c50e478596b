/*
 * Lowers an entity's health through a perk whose negative percentage comes from multiplying the
 * remaining-health fractions of distinct damage sources. The constructor and Combine only change
 * the stored percentage and mark the perk for update. OnTick then builds a new perk, replaces the
 * old one or adds the first, and clears the set of source ids. A source id already in that set is
 * ignored until the clear, so each source compounds at most once per tick. Dispose removes the
 * perk unless the entity is dead.
 */
namespace Orx.Core.Domain.Buffs
{
    using System;
    using System.Collections.Generic;
    using Enums;
    using Interfaces;
    using Orx.Core.GameData;
    using Orx.Core.GameData.Enums;
    using Orx.Core.GameData.Models;

    public class FragilityBuff : IBuff
    {
        private const int NumberOfPerkFractionalDigits = 1;
        private readonly FragilityBuffData _buffData;
        private readonly IEntityToBuff _entity;
        private readonly PerkTemplateModel _perkTemplate;
        private readonly HashSet<Guid> _uniqueBuffSourceIdsPerTick;
        /// <summary>
        /// Holds the remaining health percentage, not the reduction: a 20% reduction stores 80.
        /// </summary>
        private float _currentReduceHealthPercent;
        private bool _shouldUpdatePerk;
        private Perk _currentPerk;

        /// <inheritdoc />
        public string BuffGroupCode => _buffData.BuffGroupCode;

        /// <inheritdoc />
        public int? SinglePriority => _buffData.SinglePriority;

        /// <inheritdoc />
        public string StatusItemCode => null;

        /// <inheritdoc />
        public string EffectPrefabName => null;

        /// <inheritdoc />
        public event EventHandler<EventArgs> OnEnded;

        public FragilityBuff(FragilityBuffData buffData, IEntityToBuff entity, IGameDataManager gameDataManager)
        {
            _buffData = buffData;
            _entity = entity;
            _uniqueBuffSourceIdsPerTick = new HashSet<Guid>();
            _perkTemplate = gameDataManager.PerkTemplates.GetItem("perk_template_fragility");

            _uniqueBuffSourceIdsPerTick.Add(buffData.DamageSourceId);
            // A ReduceHealthPercent of 20 gives GetFraction 0.8, which is stored as 80.
            _currentReduceHealthPercent = GetFraction(buffData.ReduceHealthPercent) * 100;
            _shouldUpdatePerk = true;
        }

        /// <inheritdoc />
        public void OnTick(float deltaTime)
        {
            if (_shouldUpdatePerk)
            {
                var newPerk = this.GetFragilityPerk();

                if (_currentPerk != null)
                {
                    _entity.ReplacePerk(_currentPerk, newPerk);
                }
                else
                {
                    _entity.AddPerk(newPerk);
                }

                _currentPerk = newPerk;

                // Clearing here means a source combined again after this tick compounds once more.
                _uniqueBuffSourceIdsPerTick.Clear();
                _shouldUpdatePerk = false;
            }
        }

        /// <inheritdoc />
        public void OnDawnStarted()
        {
            if (_buffData.DeactivateOnDawn)
            {
                OnEnded?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc />
        public void OnDuskStarted()
        {
            if (_buffData.DeactivateOnDusk)
            {
                OnEnded?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc />
        public void Combine(IBuffData buff)
        {
            // A direct cast, so data of any other buff type throws InvalidCastException instead of
            // being skipped.
            var fragilityBuffData = (FragilityBuffData) buff;

            if (_uniqueBuffSourceIdsPerTick.Add(fragilityBuffData.DamageSourceId))
            {
                // Reductions compound rather than add: 80 with a further 10% becomes 72, a total
                // cut of 28%, not 30%.
                _currentReduceHealthPercent *= GetFraction(fragilityBuffData.ReduceHealthPercent);
                _shouldUpdatePerk = true;
            }
        }

        /// <inheritdoc />
        public void CombineAreaBuffs(List<IBuffData> allAreaBuffs) => throw new NotSupportedException();

        private Perk GetFragilityPerk()
        {
            // The health AddPercent is minus the total reduction, rounded to one decimal. A
            // remaining 72 gives -28; a remaining 57.8 gives -42.2.
            var upgradeModels = new[]
            {
                new AttributeUpgradeModel
                {
                    AttributeCode = AttributeEnum.Health,
                    AddPercent = -1f * (float)Math.Round(100 - _currentReduceHealthPercent, NumberOfPerkFractionalDigits),
                }
            };

            return new Perk(_perkTemplate.Code, _perkTemplate, upgradeModels);
        }

        /// <summary>
        /// Turns a reduction into the remaining fraction: 20 gives 0.8, 100 gives 0.
        /// </summary>
        private static float GetFraction(float reduceHealthPercent) => (100 - reduceHealthPercent) / 100;

        public void Dispose()
        {
            // A dead entity keeps the perk: the health it gives back would raise the entity from
            // zero, which revives it (or throws for one that can't be restored).
            if (_entity is IAliveEntity { AliveState: AliveState.Dead }) return;
            _entity.RemovePerk(_currentPerk);
        }
    }
}
