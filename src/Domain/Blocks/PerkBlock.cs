/*
 * Holds the perks applied to one entity and pushes their attribute upgrades to the attribute block
 * through the mediator. _allPerks keeps every accepted copy, including repeats, while _activePerks
 * keeps the perks whose upgrades count: one entry for a non-stackable perk, each copy for a
 * stackable one. A perk is accepted only when its targets include this block's PerkTarget, its
 * target tags match the entity's tags and its code is not blocked. Mission-wide perk events arrive
 * through the mission messenger; single changes apply upgrades at once, while batch calls apply
 * them once at the end.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Blocks
{
    public class PerkBlock : BaseEntity,
        IMissionEventConsumer<MissionPerkAddedEventArgs>,
        IMissionEventConsumer<MissionPerkReplacedEventArgs>,
        IMissionEventConsumer<MissionPerkRemovedEventArgs>
    {
        /// <summary>
        /// Every accepted add, repeats included; a non-stackable perk leaves the active list only
        /// when its last copy here is removed.
        /// </summary>
        private readonly List<Perk> _allPerks = new();
        /// <summary>
        /// The perks whose upgrades count; a non-stackable perk appears once however often it was
        /// added.
        /// </summary>
        private readonly List<Perk> _activePerks = new();
        private readonly IPerkService _perkService;
        /// <summary>
        /// Null means nothing is blocked; it is copied on reset and created on first use by
        /// BlockPerk.
        /// </summary>
        private HashSet<string> _blockedPerks;
        private readonly BaseEntityWithPerksBlockMediator _mediator;
        private readonly PerkTarget _perkTarget;
        /// <summary>
        /// Replaced when the Tags attribute changes, so tag checks use the entity's current tags.
        /// </summary>
        private string[] _tags;
        private readonly IMissionMessenger _missionMessenger;

        public List<Perk> Perks => this._activePerks;

        private string[] Tags => this._tags;

        public PerkBlock(
            BaseEntityWithPerksBlockMediator mediator,
            PerkTarget perkTarget,
            string[] tags,
            IPerkService perkService,
            IMissionMessenger missionMessenger,
            List<Perk> initialPerks = null)
        {
            this._mediator = mediator;
            this._perkTarget = perkTarget;
            this._tags = tags;
            this._perkService = perkService;
            this._missionMessenger = missionMessenger;

            // Registration happens before the initial reset; Disposed removes all three
            // registrations.
            missionMessenger.Register<MissionPerkAddedEventArgs>(MissionEvent.MissionPerkAdded, this);
            missionMessenger.Register<MissionPerkReplacedEventArgs>(MissionEvent.MissionPerkReplaced, this);
            missionMessenger.Register<MissionPerkRemovedEventArgs>(MissionEvent.MissionPerkRemoved, this);

            // Calls the private overload, which fills both lists without pushing any upgrade.
            this.ResetPerks(initialPerks);
        }

        /// <summary>
        /// The extra perk is stored without its own upgrade push, then the attribute block is reset
        /// with all active upgrades and that perk's upgrades as the latest ones.
        /// </summary>
        public void ResetPerks(List<EntityAttributeModel> entityAttributes, Perk perkToAdd = null)
        {
            if (perkToAdd != null)
            {
                this.AddPerkInner(perkToAdd, false);
            }

            this._mediator.ResetAttributes(entityAttributes, this.GetAllUpgrades(), perkToAdd?.Upgrades);
        }

        /// <summary>
        /// Rebuilds both lists with the given blocked codes, then recalculates attributes from the
        /// new upgrades and the starting element.
        /// </summary>
        public void ResetPerks(List<Perk> initialPerks, HashSet<string> blockedPerks, Element initialElement)
        {
            this.ResetPerks(initialPerks, blockedPerks);
            this._mediator.RecalculateAttributes(this.GetAllUpgrades(), initialElement);
        }

        public void SetElement(Element initialElement)
        {
            this._mediator.RecalculateAttributes(this.GetAllUpgrades(), initialElement);
        }

        private void ResetPerks(List<Perk> initialPerks, HashSet<string> blockedPerks = null)
        {
            this._allPerks.Clear();
            this._activePerks.Clear();

            // The blocked set is copied so later BlockPerk calls do not change the caller's set.
            this._blockedPerks = blockedPerks == null ? null : new HashSet<string>(blockedPerks);

            using (var _ = CollectionPool<List<Perk>, Perk>.Get(out var allPerks))
            {
                // Mission perks come first; initial perks whose Id is already a mission perk are
                // skipped so they are not added twice.
                allPerks.AddRange(this._perkService.MissionPerks);

                if (initialPerks != null)
                {
                    foreach (var initialPerk in initialPerks)
                    {
                        if (!this._perkService.MissionPerkIds.Contains(initialPerk.Id))
                        {
                            allPerks.Add(initialPerk);
                        }
                    }
                }

                foreach (var perk in allPerks)
                {
                    // No upgrade is pushed here; the public overloads apply or recalculate
                    // attributes after this returns.
                    this.AddPerkInner(perk, false);
                }
            }
        }

        /// <summary>
        /// True only if the perk passes the target, tag and block checks and is either stackable or
        /// not already active.
        /// </summary>
        public bool CanAddNewPerk(Perk perk)
        {
            if (this.CanAddPerkInner(perk) && this.IsNewPerk(perk))
            {
                return true;
            }
            return false;
        }

        public void AddPerk(Perk perk)
        {
            this.AddPerkInner(perk, true);
        }

        /// <summary>
        /// Each perk is stored silently, then upgrades are applied once with no latest list.
        /// </summary>
        public void AddPerks(List<Perk> perks)
        {
            foreach (var perk in perks)
            {
                this.AddPerkInner(perk, false);
            }

            this._mediator.ApplyUpgrade(this.GetAllUpgrades(), null);
        }

        public void RemovePerk(Perk perk)
        {
            this.RemovePerkInner(perk, true);
        }

        public void RemovePerks(List<Perk> perks)
        {
            foreach (var perk in perks)
            {
                this.RemovePerkInner(perk, false);
            }

            this._mediator.ApplyUpgrade(this.GetAllUpgrades(), null);
        }

        /// <summary>
        /// Flattens the upgrades of active perks, skipping perks whose Upgrades is null; a
        /// stackable perk added twice contributes its upgrades twice.
        /// </summary>
        public List<AttributeUpgradeModel> GetAllUpgrades()
        {
            return this._activePerks.Where(x => x.Upgrades != null).SelectMany(x => x.Upgrades).ToList();
        }

        public void Consume(MissionPerkAddedEventArgs eventArgs)
        {
            this.AddPerkInner(eventArgs.Perk, true);
        }

        public void Consume(MissionPerkRemovedEventArgs eventArgs)
        {
            this.RemovePerkInner(eventArgs.Perk, true);
        }

        public void Consume(MissionPerkReplacedEventArgs eventArgs)
        {
            this.ReplacePerk(eventArgs.CurrentPerk, eventArgs.NextPerk);
        }

        /// <summary>
        /// Both steps run silently, and upgrades are applied once afterwards even if neither step
        /// changed anything.
        /// </summary>
        public void ReplacePerk(Perk currentPerk, Perk nextPerk)
        {
            this.RemovePerkInner(currentPerk, false);
            this.AddPerkInner(nextPerk, false);

            this._mediator.ApplyUpgrade(this.GetAllUpgrades(), null);
        }

        public void BlockPerk(string perkCode)
        {
            if (this._blockedPerks == null)
            {
                this._blockedPerks = new HashSet<string>();
            }

            var anyPerkRemoved = false;

            // Only a newly blocked code triggers removal; matches are collected first because
            // RemovePerkInner edits _allPerks.
            if (this._blockedPerks.Add(perkCode))
            {
                var allPerksCount = this._allPerks.Count;
                using (var _ = CollectionPool<List<Perk>, Perk>.Get(out var perksToRemove))
                {
                    for (var i = 0; i < allPerksCount; i++)
                    {
                        var perk = this._allPerks[i];
                        if (perk.Code == perkCode)
                        {
                            perksToRemove.Add(perk);
                            anyPerkRemoved = true;
                        }
                    }

                    foreach (var perkToRemove in perksToRemove)
                    {
                        this.RemovePerkInner(perkToRemove, false);
                    }
                }
            }

            // Upgrades are reapplied only when some copy was removed; for example, both copies of
            // a non-stackable perk go, so it leaves _activePerks.
            if (anyPerkRemoved)
            {
                this._mediator.ApplyUpgrade(this.GetAllUpgrades(), null);
            }
        }

        public void AttributeStringListValueChanged(AttributeEnum attributeCode, string[] newValue, string[] oldValue)
        {
            // Only the Tags attribute is stored; perks already accepted are not checked again
            // against the new tags.
            if (attributeCode == AttributeEnum.Tags)
            {
                this._tags = newValue;
            }
        }

        private bool CanAddPerkInner(Perk perk)
        {
            return this.CheckPerkTargets(perk) &&
                   (this._blockedPerks == null || !this._blockedPerks.Contains(perk.Code));
        }

        private bool CheckPerkTargets(Perk perk)
        {
            // Null or empty target tags match any entity; otherwise at least one tag must be
            // shared, e.g. target tags {A, B} and entity tags {B} match.
            return perk.Targets.Contains(this._perkTarget) &&
                   (perk.TargetTags == null ||
                   perk.TargetTags.Length == 0 ||
                   (this.Tags != null &&
                    perk.TargetTags.Intersect(this.Tags).Any()));
        }

        private bool IsNewPerk(Perk perk)
        {
            // A stackable perk always counts as new, so each copy becomes active.
            return perk.CanStack || this._activePerks.All(x => x != perk);
        }

        private bool IsLastPerk(Perk perk)
        {
            // Called after one copy is removed: a non-stackable perk leaves _activePerks only when
            // no copy remains in _allPerks.
            return perk.CanStack || this._allPerks.All(x => x != perk);
        }

        private void AddPerkInner(Perk perk, bool withUpgrade)
        {
            // Rejected perks are dropped silently; accepted repeats still go into _allPerks.
            if (!this.CanAddPerkInner(perk)) return;

            this._allPerks.Add(perk);

            if (this.IsNewPerk(perk))
            {
                this._activePerks.Add(perk);
                if (withUpgrade)
                {
                    // Upgrades go out only when the perk became active, with its own upgrades
                    // passed as the latest ones.
                    this._mediator.ApplyUpgrade(this.GetAllUpgrades(), perk.Upgrades);
                }
            }
        }

        private void RemovePerkInner(Perk perk, bool withUpgrade)
        {
            // Unknown perks are ignored; Remove deletes only one copy.
            if (!this._allPerks.Contains(perk)) return;

            this._allPerks.Remove(perk);

            if (this.IsLastPerk(perk))
            {
                this._activePerks.Remove(perk);
                if (withUpgrade)
                {
                    this._mediator.ApplyUpgrade(this.GetAllUpgrades(), null);
                }
            }
        }

        /// <summary>
        /// Unregisters from all three mission events so a disposed block no longer reacts to them.
        /// </summary>
        protected override void Disposed()
        {
            base.Disposed();
            this._missionMessenger.Remove(MissionEvent.MissionPerkAdded, this);
            this._missionMessenger.Remove(MissionEvent.MissionPerkReplaced, this);
            this._missionMessenger.Remove(MissionEvent.MissionPerkRemoved, this);
        }
    }
}
