/*
 * Tracks an entity's rune perks within a slot limit. Neuro runes go to a NeuroBlock; other runes
 * are added as perks on the entity, and rune perks added later are counted in RunePerks. From the
 * initial list, the highest-tier neuro perk is applied to the neuro block, and every neuro code is
 * removed, so that starting neuro perk does not use a slot. Adding a rune is checked against
 * entity type, any active neuro perk, the perk code, free slots and the entity's own acceptance.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using global::Orx.Core.Domain.Interfaces;
using global::Orx.Core.Domain.Observers;
using global::Orx.Core.Domain.Services;
using global::Orx.Core.GameData;
using global::Orx.Core.GameData.Enums;
using global::Orx.Core.GameData.Models;

#endregion

namespace Orx.Core.Domain.Blocks
{
    public class RuneBlock : BaseEntity
    {
        private readonly IPerkService          _perkService;
        private readonly IEntityWithPerks      _entity;
        private readonly EntityType            _entityType;
        private readonly NeuroBlock            _neuroBlock;
        /// <summary>
        /// Not negative after construction; only AddSlots changes it later.
        /// </summary>
        public           int RuneSlotCount     { get; private set; }
        public           List<Perk> RunePerks { get; }

        public RuneBlock(IEntityWithPerks entity, EntityType entityType, int slotCount, 
                         IPerkService     perkService, INeuroObserver neuroObserver, List<Perk> initialRunePerks = null)
        {
            _entity     = entity;
            _perkService = perkService;
            _entityType = entityType;
            // A negative count is clamped to zero.
            if (slotCount < 0)
            {
                slotCount = 0;
            }

            RuneSlotCount = slotCount;
            
            _neuroBlock = new NeuroBlock(entity, neuroObserver);
            if (initialRunePerks != null)
            {
                // Chooses the highest tier present: tier 3, else tier 2, else the base neuro perk.
                var perk = initialRunePerks.FirstOrDefault(x => x.Code == "perk_rune_neuro_tier_3")
                           ?? initialRunePerks.FirstOrDefault(x => x.Code == "perk_rune_neuro_tier_2")
                           ?? initialRunePerks.FirstOrDefault(x => x.Code == "perk_rune_neuro");
                if (perk != null)
                {
                    // All neuro codes are removed, including lower tiers. The caller's list is
                    // modified in place and then kept as RunePerks, so the caller shares it.
                    initialRunePerks.RemoveAll(x => x.Code == "perk_rune_neuro_tier_3");
                    initialRunePerks.RemoveAll(x => x.Code == "perk_rune_neuro_tier_2");
                    initialRunePerks.RemoveAll(x => x.Code == "perk_rune_neuro");
                    var perkModel = _perkService.GetPerk(perk.Code);
                    _neuroBlock.SetUpNeuroEntity(perkModel);
                }
            }
            
            RunePerks = initialRunePerks ?? new List<Perk>();
        }

        /// <summary>
        /// Runes are looked up in the global GameDataManager.Instance rather than an injected
        /// service.
        /// </summary>
        public bool CanAddRune(string runeCode) { return CanAddRune(GameDataManager.Instance.Runes[runeCode]); }

        public void AddRune(string runeCode)
        {
            var runeModel = GameDataManager.Instance.Runes[runeCode];
            // When the rune cannot be added, nothing happens and nothing is reported.
            if (!CanAddRune(runeModel))
            {
                return;
            }


            var perk = _perkService.GetPerk(runeModel.PerkCode);
            switch (runeModel.Type)
            {
                case RuneType.Neuro:
                    _neuroBlock.SetUpNeuroEntity(perk);
                    break;

                default:
                    _entity.AddPerk(perk);
                    break;
            }

            // Neuro runes are recorded too, so they take a slot.
            RunePerks.Add(perk);
        }

        private bool CanAddRune(RuneModel runeModel)
        {
            if (!runeModel.TargetEntityTypes.Contains(_entityType))
            {
                return false;
            }

            // Only one neuro perk can be active at a time.
            if (runeModel.Type == RuneType.Neuro && _neuroBlock.NeuroPerkIsActive)
            {
                return false;
            }

            if (string.IsNullOrEmpty(runeModel.PerkCode))
            {
                return false;
            }

            if (RuneSlotCount < 1)
            {
                return false;
            }

            // Full when perks already fill the slots: with 2 slots and 2 perks the rune is
            // rejected.
            if (RunePerks.Count >= RuneSlotCount)
            {
                return false;
            }

            var perk = _perkService.GetPerk(runeModel.PerkCode);
            // The entity has the final say on whether it accepts the perk.
            return _entity.CanAddNewPerk(perk);
        }

        /// <summary>
        /// Not validated: a negative argument reduces the count, which can fall below
        /// RunePerks.Count, and then every add is rejected until slots grow again.
        /// </summary>
        public void AddSlots(int additionalRuneSlotCount) { RuneSlotCount += additionalRuneSlotCount; }

        protected override void Disposed()
        {
            base.Disposed();
            // The neuro block is disposed after the base disposal.
            _neuroBlock.Dispose();
        }
    }
}
