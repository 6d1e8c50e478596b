/*
 * Keeps one scaled copy of a perk on an entity, with its attribute bonuses multiplied by a count
 * supplied from outside. Setup records the source perk and registers the block with the neuro
 * observer. SetNeuroMultiplier builds a new perk from the stored template and either adds it to
 * the entity or swaps it in for the copy it made before. UpdateNeuroEntity changes the source perk
 * and reapplies it at the observer's current entity count. Disposal removes the applied copy and
 * unregisters from the observer.
 */
using JetBrains.Annotations;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Observers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Blocks
{
    public class NeuroBlock : BaseEntity, INeuroEntity
    {
        /// <summary>
        /// Becomes true once a perk has been given through setup or update. It does not depend on
        /// whether a scaled copy has been applied yet.
        /// </summary>
        public bool NeuroPerkIsActive => _neuroPerkTemplate != null;

        private readonly IEntityWithPerks _entity;
        private readonly INeuroObserver _neuroObserver;
        private Perk _originalNeuroPerk;
        private PerkTemplateModel _neuroPerkTemplate;
        private Perk _currentNeuroPerk;

        public NeuroBlock([NotNull] IEntityWithPerks entity, [NotNull] INeuroObserver neuroObserver)
        {
            _entity = entity;
            _neuroObserver = neuroObserver;
        }

        /// <summary>
        /// Don't add perk to <see cref="IEntityWithPerks"/> after it was set
        /// </summary>
        public void SetUpNeuroEntity(Perk perk)
        {
            UpdateNeuroPerk(perk);
            _neuroObserver.AddNeuroEntity(this);
        }

        public void UpdateNeuroEntity(Perk perk)
        {
            UpdateNeuroPerk(perk);
            SetNeuroMultiplier(_neuroObserver.NeuroEntityCount);
        }

        /// <summary>
        /// Copies the perk's descriptive fields into a template so that each rebuilt perk keeps the
        /// same identity and text but gets fresh upgrades.
        /// </summary>
        private void UpdateNeuroPerk(Perk perk)
        {
            _originalNeuroPerk = perk;
            _neuroPerkTemplate = new PerkTemplateModel
            {
                Code = perk.Code,
                TitleTranslation = perk.TitleTranslation,
                DescriptionTranslation = perk.DescriptionTranslation,
                Image = perk.Image,
                PerkCategory = perk.PerkCategory,
                CanStack = perk.CanStack,
                Targets = perk.Targets,
                TargetTags = perk.TargetTags,
                IsHidden = perk.IsHidden,
            };
        }

        /// <summary>
        /// Does nothing until a perk has been set. Non-element upgrades have their flat and percent
        /// values multiplied by the count, so AddFlat 5 with a count of 3 becomes 15.
        /// </summary>
        public void SetNeuroMultiplier(int count)
        {
            if (_neuroPerkTemplate == null || _originalNeuroPerk == null)
            {
                return;
            }
            
            var upgradeCount = _originalNeuroPerk.Upgrades.Count;
            var upgrades = new AttributeUpgradeModel[upgradeCount];
            for (var i = 0; i < upgradeCount; i++)
            {
                var originalUpgrade = _originalNeuroPerk.Upgrades[i];
                // An element upgrade keeps its original replacement only on the first application.
                // Every later rebuild sets it to Neutral.
                if (originalUpgrade.AttributeCode == AttributeEnum.Element)
                {
                    upgrades[i] = new AttributeUpgradeModel
                    {
                        ReplaceEnum = _currentNeuroPerk == null
                            ? originalUpgrade.ReplaceEnum
                            : ElementCode.Neutral.ToString(),
                    };
                }
                else
                {
                    upgrades[i] = new AttributeUpgradeModel
                    {
                        AttributeCode = originalUpgrade.AttributeCode,
                        AddFlat = originalUpgrade.AddFlat * count,
                        AddPercent = originalUpgrade.AddPercent * count,
                    };
                }
            }

            var neuroPerk = new Perk(_neuroPerkTemplate.Code, _neuroPerkTemplate, upgrades);
            // After the first application the old copy is replaced rather than added again, so the
            // entity never holds two copies from this block.
            if (_currentNeuroPerk != null)
            {
                _entity.ReplacePerk(_currentNeuroPerk, neuroPerk);
            }
            else
            {
                _entity.AddPerk(neuroPerk);
            }

            _currentNeuroPerk = neuroPerk;
        }

        /// <summary>
        /// Only an applied copy is removed, and only a set-up block is unregistered from the
        /// observer.
        /// </summary>
        protected override void Disposed()
        {
            base.Disposed();
            if (_currentNeuroPerk != null)
            {
                _entity.RemovePerk(_currentNeuroPerk);
            }

            if (_originalNeuroPerk != null)
            {
                _neuroObserver.RemoveNeuroEntity(this);
            }
        }
    }
}
