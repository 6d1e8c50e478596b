/*
 * Gives a combat entity a set of perks held in a PerkBlock and keeps two generated perks in step
 * with its shield: a flat shield bonus derived from health, and a defence bonus present while a
 * shield exists. The public constructor builds the PerkBlock first so its upgrades can be handed
 * to the attribute base before any attribute is read. After construction, every perk-list change
 * goes through the block and then raises OnPerksChanged. Element changes arrive from the attribute
 * layer and are cached here before subclasses and listeners hear of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Utils;

namespace Orx.Core.Domain
{
    public abstract class BaseEntityWithPerks : BaseEntityWithAttributes, IEntityWithPerks
    {
        /// <summary>
        /// Shared with the block mediator, which is pointed at it in the constructor; all perk
        /// queries and edits go through it.
        /// </summary>
        private readonly PerkBlock _perkBlock;
        private readonly IGameDataManager _gameDataManager;
        /// <summary>
        /// Looked up once and reused, so ShieldAdded and ShieldRemoved add and remove the same
        /// instance.
        /// </summary>
        private readonly Perk _defenceUnderShieldPerk;

        private Element _element;
        /// <summary>
        /// Remembers the generated shield perk so Restored can swap it for one sized to the
        /// restored health; stays null when the entity started with no shield percentage.
        /// </summary>
        private Perk _currentInitialShieldPerk;

        public Element Element
        {
            get { return _element;}
        }
        
        public List<Perk> Perks
        {
            get { return _perkBlock.Perks; }
        }
        
        public event Action OnElementChanged;
        public event EventHandler OnPerksChanged;
        
        /// <summary>
        /// The PerkBlock is created here, from the attribute list's tags and the initial perks, so
        /// the private constructor can pass its upgrades to the attribute base.
        /// </summary>
        protected BaseEntityWithPerks(
            BaseEntityWithPerksBlockMediator blockMediator,
            EntityType entityType,
            bool canRestore,
            bool isResurrectable,
            bool isOnPlayerSide,
            bool isMissionObjective,
            List<EntityAttributeModel> entityAttributes,
            PerkTarget perkTarget,
            IGameDataManager gameDataManager,
            MissionStatisticService missionStatisticService,
            IPerkService perkService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            IMissionMessenger missionMessenger,
            IDeathObserver deathObserver,
            List<Perk> initialPerks = null,
            Element? element = null)
            : this(
                blockMediator,
                new PerkBlock(blockMediator, perkTarget, GetTags(entityAttributes), 
                    perkService,missionMessenger,initialPerks),
                entityType,
                canRestore,
                isResurrectable,
                isOnPlayerSide,
                isMissionObjective,
                entityAttributes,
                gameDataManager,
                missionStatisticService,
                damageForwardService,
                chainHitService,
                perkService,
                missionMessenger,
                deathObserver,
                element)
        {
        }

        /// <summary>
        /// Receives the ready PerkBlock so its upgrades are applied while the attributes are first
        /// built, before the element is read below.
        /// </summary>
        private BaseEntityWithPerks(
            BaseEntityWithPerksBlockMediator blockMediator,
            PerkBlock perkBlock,
            EntityType entityType,
            bool canRestore,
            bool isResurrectable,
            bool isOnPlayerSide,
            bool isMissionObjective,
            List<EntityAttributeModel> entityInitialAttributeModels,
            IGameDataManager gameDataManager,
            MissionStatisticService missionStatisticService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            IPerkService perkService,
            IMissionMessenger missionMessenger,
            IDeathObserver deathObserver,
            Element? element = null)
            : base(
                blockMediator,
                entityType,
                canRestore,
                isResurrectable,
                isOnPlayerSide,
                isMissionObjective,
                entityInitialAttributeModels,
                perkBlock.GetAllUpgrades(),
                gameDataManager,
                missionStatisticService,
                damageForwardService,
                chainHitService,
                missionMessenger,
                deathObserver,
                element)
        {
            _perkBlock = perkBlock;
            _gameDataManager = gameDataManager;
            // The mediator must know the perk block before the recalculation at the end of this
            // constructor.
            blockMediator.PerkBlock = perkBlock;
            _element = AttributeBlock.GetAttributeValue<Element>(AttributeEnum.Element);

            _defenceUnderShieldPerk = perkService.GetPerk("perk_defence_under_shield");
            
            // Health is already available from the base, so the shield bonus is sized from the
            // starting health.
            if (TryGetInitialShieldPerk(gameDataManager, out var initialShieldPerk))
            {
                _currentInitialShieldPerk = initialShieldPerk;
                AddPerk(_currentInitialShieldPerk);
            }

            // The defence perk goes on either for the generated shield perk or for a shield the
            // entity already has.
            if (_currentInitialShieldPerk != null || HasShield)
            {
                AddPerk(_defenceUnderShieldPerk);    
            }
            
            // Runs last so the recalculation sees every perk added above.
            SetInnerMediatorAndRecalculate(blockMediator);
        }

        /// <summary>
        /// Unlike SetElement and BlockPerk, this raises OnPerksChanged because the perk list itself
        /// is rebuilt.
        /// </summary>
        public void ResetPerks(List<Perk> initialPerks, HashSet<string> blockedPerks, Element initialElement)
        {
            _perkBlock.ResetPerks(initialPerks, blockedPerks, initialElement);
            OnPerksChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only forwards to the block; no OnPerksChanged is raised here.
        /// </summary>
        public void SetElement(Element initialElement)
        {
            _perkBlock.SetElement(initialElement);
        }
        
        protected void ResetPerks(List<EntityAttributeModel> entityAttributes, Perk perkToAdd = null)
        {
            _perkBlock.ResetPerks(entityAttributes, perkToAdd);
            OnPerksChanged?.Invoke(this, EventArgs.Empty);
        }
        
        public bool CanAddNewPerk(Perk perk)
        {
            return _perkBlock.CanAddNewPerk(perk);
        }

        public void AddPerk(Perk perk)
        {
            _perkBlock.AddPerk(perk);
            OnPerksChanged?.Invoke(this, EventArgs.Empty);
        }

        public void AddPerks(List<Perk> perks)
        {
            _perkBlock.AddPerks(perks);
            OnPerksChanged?.Invoke(this, EventArgs.Empty);
        }
        
        public void RemovePerk(Perk perk)
        {
            _perkBlock.RemovePerk(perk);
            OnPerksChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemovePerks(List<Perk> perks)
        {
            _perkBlock.RemovePerks(perks);
            OnPerksChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ReplacePerk(Perk currentPerk, Perk nextPerk)
        {
            _perkBlock.ReplacePerk(currentPerk, nextPerk);
            OnPerksChanged?.Invoke(this, EventArgs.Empty);
        }
        
        public void BlockPerk(string perkCode)
        {
            _perkBlock.BlockPerk(perkCode);
        }
        
        /// <summary>
        /// The cached element is updated before ElementChanged and OnElementChanged run, so both
        /// see the new value through Element.
        /// </summary>
        public override void AttributeElementChanged(AttributeEnum attributeCode, Element newValue, Element oldValue)
        {
            base.AttributeElementChanged(attributeCode,newValue,oldValue);
            _element = newValue;
            ElementChanged(oldValue, newValue);
            OnElementChanged?.Invoke();
        }
        
        protected virtual void ElementChanged(Element oldValue, Element newValue){}

        protected override void ShieldAdded()
        {
            base.ShieldAdded();
            AddPerk(_defenceUnderShieldPerk);
        }

        protected override void ShieldRemoved()
        {
            base.ShieldRemoved();
            RemovePerk(_defenceUnderShieldPerk);
        }
        
        /// <summary>
        /// Returns an empty array when the list is null, has no Tags attribute, or that attribute's
        /// BasicList is null, so the PerkBlock always gets a non-null array.
        /// </summary>
        private static string[] GetTags(List<EntityAttributeModel> entityAttributes)
        {
            return (entityAttributes?.FirstOrDefault(x => x.AttributeCode == AttributeEnum.Tags)?.BasicList)
                   ?? Array.Empty<string>();
        }

        /// <summary>
        /// The shield bonus is recomputed from the health after restoring and replaces the old perk
        /// through ReplacePerk, which also raises OnPerksChanged.
        /// </summary>
        protected override void Restored()
        {
            base.Restored();
            if (TryGetInitialShieldPerk(_gameDataManager, out var initialShieldPerk))
            {
                if (_currentInitialShieldPerk != null)
                {
                    ReplacePerk(_currentInitialShieldPerk, initialShieldPerk);
                    _currentInitialShieldPerk = initialShieldPerk;
                }
                else
                {
                    // Reached when the percentage is positive now but no shield perk was created
                    // at construction; nothing is added in that case.
                    UnityConsole.LogError("Error when trying to replace _currentInitialShieldPerk on Restored. _currentInitialShieldPerk can't be null");
                }
            }
        }
        
        /// <summary>
        /// Returns false and a null perk when the initial shield percentage is zero or negative.
        /// </summary>
        private bool TryGetInitialShieldPerk(IGameDataManager gameDataManager, out Perk initialShieldPerk)
        {
            initialShieldPerk = null;
            var initialHealthShield = AttributeBlock.GetAttributeValue<int>(AttributeEnum.InitialAdditionalShieldHealthPercent);
            if (initialHealthShield > 0)
            {
                // Rounded up: with Health 95 and 10 percent, 950 / 100 gives 9.5, so the shield
                // gets 10; with Health 250 it gets exactly 25.
                var shieldUpgrade = (int)Math.Ceiling(Health*initialHealthShield/100f);
                var upgrades = new AttributeUpgradeModel[] {new()
                {
                    AttributeCode = AttributeEnum.Shield, 
                    AddFlat = shieldUpgrade 
                }};
                var perkTemplate = gameDataManager.PerkTemplates.GetItem("perk_template_initial_shield");
                // A new perk is built on each call from the shared template, carrying only the
                // flat shield upgrade.
                initialShieldPerk = new Perk(perkTemplate.Code, perkTemplate, upgrades);
                return true;
            }

            return false;
        }

        protected override void Disposed()
        {
            base.Disposed();
            // Base cleanup runs first, then the perk block is released.
            _perkBlock?.Dispose();
        }
    }
}
