/*
 * Keeps one shared perk list for a group of dependent entities and mirrors perk changes to each of
 * them. Its own _allPerks and _activePerks follow the same stacking rules as PerkBlock, but this
 * block pushes no upgrades itself and only forwards calls to the dependents. Tags for target
 * checks come from the first dependent once one exists, otherwise from the initial tags. Each new
 * dependent is reset to the current active perks, blocked codes and element when it is attached.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Blocks
{
    public class UnitedPerkBlock<TEntity> : IDisposable where TEntity : IEntityWithPerks, IEntityWithAttributes
    {
        private readonly List<Perk> _allPerks = new();
        private readonly List<Perk> _activePerks = new();
        private HashSet<string> _blockedPerks;
        /// <summary>
        /// Null until the first dependent is attached; methods that forward to dependents skip them
        /// while it is null.
        /// </summary>
        private IList<TEntity> _dependentEntities;
        private readonly PerkTarget _perkTarget;
        /// <summary>
        /// Used for tag checks only until a dependent exists.
        /// </summary>
        private readonly string[] _initialTags;

        /// <summary>
        /// Reads the active perks of the first dependent rather than this block's own list.
        /// </summary>
        public List<Perk> Perks => this._dependentEntities[0].Perks;

        /// <summary>
        /// Chains to the mission-perk constructor, so mission perks are added before the initial
        /// perks; dependents are attached last, so each is reset with the full active list.
        /// </summary>
        public UnitedPerkBlock(PerkTarget perkTarget, string[] initialTags, IList<TEntity> dependentEntities,
            IPerkService perkService, List<Perk> initialPerks, Element initialElement) : this(perkTarget, initialTags, perkService)
        {
            if (initialPerks != null)
            {
                foreach (var initialPerk in initialPerks)
                {
                    this.AddPerkInner(initialPerk);
                }
            }

            foreach (var dependentEntity in dependentEntities)
            {
                this.AddDependentEntity(dependentEntity, initialElement);
            }
        }

        public UnitedPerkBlock(PerkTarget perkTarget, string[] initialTags, IPerkService perkService)
        {
            this._perkTarget = perkTarget;
            this._initialTags = initialTags;

            foreach (var perk in perkService.MissionPerks)
            {
                this.AddPerkInner(perk);
            }
        }

        /// <summary>
        /// True if this block would accept the perk as new; failing that, any dependent that would
        /// accept it makes the result true.
        /// </summary>
        public bool CanAddNewPerk(Perk perk)
        {
            if (this.CheckPerkTargets(perk) && this.IsNewPerk(perk))
            {
                return true;
            }
            if (this._dependentEntities != null)
            {
                foreach (var dependentEntity in this._dependentEntities)
                {
                    if (dependentEntity.CanAddNewPerk(perk))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void AddPerk(Perk perk)
        {
            // The shared list is updated first, then each dependent receives the same perk.
            this.AddPerkInner(perk);
            if (this._dependentEntities != null)
            {
                foreach (var dependentEntity in this._dependentEntities)
                {
                    dependentEntity.AddPerk(perk);
                }
            }
        }

        public void AddPerks(List<Perk> perks)
        {
            foreach (var perk in perks)
            {
                this.AddPerkInner(perk);
            }

            if (this._dependentEntities != null)
            {
                foreach (var dependentEntity in this._dependentEntities)
                {
                    // Each dependent gets the whole batch in one call rather than one call per
                    // perk.
                    dependentEntity.AddPerks(perks);
                }
            }
        }

        public void RemovePerk(Perk perk)
        {
            this.RemovePerkInner(perk);

            if (this._dependentEntities != null)
            {
                foreach (var dependentEntity in this._dependentEntities)
                {
                    dependentEntity.RemovePerk(perk);
                }
            }
        }

        public void RemovePerks(List<Perk> perks)
        {
            foreach (var perk in perks)
            {
                this.RemovePerkInner(perk);
            }

            if (this._dependentEntities != null)
            {
                foreach (var dependentEntity in this._dependentEntities)
                {
                    dependentEntity.RemovePerks(perks);
                }
            }
        }

        public void ReplacePerk(Perk currentPerk, Perk nextPerk)
        {
            // The shared list is changed before the replacement is forwarded to each dependent.
            this.RemovePerkInner(currentPerk);
            this.AddPerkInner(nextPerk);

            if (this._dependentEntities != null)
            {
                foreach (var dependentEntity in this._dependentEntities)
                {
                    dependentEntity.ReplacePerk(currentPerk, nextPerk);
                }
            }
        }

        public void BlockPerk(string perkCode)
        {
            if (this._blockedPerks == null)
            {
                this._blockedPerks = new HashSet<string>();
            }

            // Forwarded only when the code is newly blocked here; _blockedPerks is also the set
            // that new dependents receive in AddDependentEntity.
            if (this._blockedPerks.Add(perkCode))
            {
                // Matches are gathered before removal because RemovePerkInner changes _allPerks.
                var allPerksCount = this._allPerks.Count;
                using (var _ = CollectionPool<List<Perk>, Perk>.Get(out var perksToRemove))
                {
                    for (var i = 0; i < allPerksCount; i++)
                    {
                        var perk = this._allPerks[i];
                        if (perk.Code == perkCode)
                        {
                            perksToRemove.Add(perk);
                        }
                    }

                    foreach (var perkToRemove in perksToRemove)
                    {
                        this.RemovePerkInner(perkToRemove);
                    }
                }

                if (this._dependentEntities != null)
                {
                    foreach (var dependentEntity in this._dependentEntities)
                    {
                        dependentEntity.BlockPerk(perkCode);
                    }
                }
            }
        }

        public void SetElement(Element element)
        {
            if (this._dependentEntities != null)
            {
                foreach (var dependentEntity in this._dependentEntities)
                {
                    dependentEntity.SetElement(element);
                }
            }
        }

        public void AddDependentEntity(TEntity dependentEntity, Element initialElement)
        {
            if (this._dependentEntities == null)
            {
                this._dependentEntities = new List<TEntity>();
            }
            this._dependentEntities.Add(dependentEntity);
            // Passes the live _activePerks list and the blocked set, which may be null.
            dependentEntity.ResetPerks(this._activePerks, this._blockedPerks, initialElement);
        }

        private bool CheckPerkTargets(Perk perk)
        {
            if (!perk.Targets.Contains(this._perkTarget))
            {
                return false;
            }
            // No target tags means any entity matches; otherwise the current group tags must
            // satisfy CanBeAttackedBy.
            if (perk.TargetTags == null || perk.TargetTags.Length == 0)
            {
                return true;
            }
            var tags = this.GetTags();
            return tags != null && perk.TargetTags.CanBeAttackedBy(tags);
        }

        private bool IsNewPerk(Perk perk)
        {
            return perk.CanStack || !this.ExistsInActivePerks(perk);
        }

        /// <summary>
        /// The index loop gives the same answer as the LINQ All check in PerkBlock.
        /// </summary>
        private bool ExistsInActivePerks(Perk perk)
        {
            for (var i = 0; i < this._activePerks.Count; i++)
            {
                if (this._activePerks[i] == perk)
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsLastPerk(Perk perk)
        {
            // Checked after one copy is removed; a non-stackable perk leaves _activePerks when no
            // copy remains.
            return perk.CanStack || !this.ExistsInAllPerks(perk);
        }

        private bool ExistsInAllPerks(Perk perk)
        {
            for (var i = 0; i < this._allPerks.Count; i++)
            {
                if (this._allPerks[i] == perk)
                {
                    return true;
                }
            }
            return false;
        }

        private void AddPerkInner(Perk perk)
        {
            // Only targets and tags are checked here; repeats still go into _allPerks.
            if (!this.CheckPerkTargets(perk)) return;

            this._allPerks.Add(perk);

            if (this.IsNewPerk(perk))
            {
                this._activePerks.Add(perk);
            }
        }

        private void RemovePerkInner(Perk perk)
        {
            // Unknown perks are ignored; Remove deletes only one copy.
            if (!this._allPerks.Contains(perk)) return;

            this._allPerks.Remove(perk);

            if (this.IsLastPerk(perk))
            {
                this._activePerks.Remove(perk);
            }
        }

        private string[] GetTags()
        {
            if (this._dependentEntities == null)
            {
                return this._initialTags;
            }
            // The first dependent's Tags attribute stands for the whole group.
            return this._dependentEntities[0].GetAttributeValue<string[]>(AttributeEnum.Tags);
        }

        /// <summary>
        /// Nothing is released, and the dependents are not disposed here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
