/*
 * Runs a camp of warriors and layers camp-wide perks, element, buffs and area effects over its
 * units. Both protected constructors chain to the private one, which builds the perk, element and
 * buff blocks and registers the camp with the tick observer, the area-effect observer and the
 * mission messenger; only then is the single unit or the group spawned. Each spawned unit passes
 * through UnitCreated, which ties it to the perk and element blocks. Wave defeats restore the
 * camp, kills by its own units feed a silver generator, and Union folds neighbouring camps into
 * one perk. Disposed undoes every registration the private constructor made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Camps
{
    /// <summary>
    /// Доступен создания лагеря с одним и множеством воинов
    /// </summary>
    public abstract class BaseWarriorCamp : BaseCamp, ISpellTarget, ICampWithBuffs, IEntityWithBuffs, IEntityWithPerks,
        IEntityWithElement, IAreaEffectRecipient, IElementProvider, ITickConsumer, IEntityToBuff
    {
        #region FIELDS

        private readonly ITickObserver _tickObserver;
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionMessenger _missionMessenger;
        private readonly AreaEffectObserver _areaEffectObserver;
        private readonly GoldService _goldService;
        private readonly IMissionDataManager _missionDataManager;
        private readonly TrainingCampObserver _trainingCampObserver;

        private readonly UnitedPerkBlock<IUnit> _perkBlock;
        private readonly UnitedElementProviderBlock _elementProviderBlock;
        private readonly BuffBlock _buffBlock;

        #endregion

        #region PROPERTIES

        public List<Perk> Perks => _perkBlock.Perks;
        /// <summary>
        /// Reads the first unit's element, so it needs at least one unit to exist.
        /// </summary>
        public Element Element => Units[0].Element;
        public string[] AreaBuffCodes => _buffBlock.AreaBuffCodes;
        #endregion

        #region EVENTS

        public event EventHandler OnPerksChanged;
        public event EventHandler<LocationsChangedEventArgs> OnLocationsChanged;
        public event BuffEventHandler OnBuffAdded
        {
            add => _buffBlock.OnBuffAdded += value;
            remove => _buffBlock.OnBuffAdded -= value;
        }

        public event BuffEventHandler OnBuffRemoved
        {
            add => _buffBlock.OnBuffRemoved += value;
            remove => _buffBlock.OnBuffRemoved -= value;
        }

        public event Action OnElementChanged
        {
            add => _elementProviderBlock.OnElementChanged += value;
            remove => _elementProviderBlock.OnElementChanged -= value;
        }

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Создает лагерь с одним юнитом
        /// </summary>
        protected BaseWarriorCamp(Point location,
            ICampData campModel,
            Cell spawnCell,
            MissionMessenger missionMessenger,
            IGameDataManager gameDataManager,
            PathService pathService,
            AreaEffectObserver areaEffectObserver,
            GoldService goldService,
            IPerkService perkService,
            IMissionDataManager missionDataManager,
            SoilService soilService,
            ReserveLocationService reserveLocationService,
            UnitFactory unitFactory,
            ItemService itemService,
            ITickObserver tickObserver,
            IBuffFactory buffFactory,
            IBuffService buffService,
            TrainingCampObserver trainingCampObserver,
            Queue<Cell> unitOrderedPositions = null,
            int? maxUnitsCount = null): this(location, campModel, missionMessenger, gameDataManager, pathService,
            areaEffectObserver, goldService, perkService, missionDataManager, soilService, reserveLocationService,
            unitFactory, itemService, tickObserver, buffFactory, buffService, trainingCampObserver, unitOrderedPositions,maxUnitsCount)
        {
            // Runs after the chained constructor has built the perk and element blocks, which
            // UnitCreated needs when it adds the new unit to them.
            CreateUnit(spawnCell, null);
        }

        /// <summary>
        /// Создает лагерь с группой юнитов
        /// </summary>
        protected BaseWarriorCamp(Point location,
            ICampData campModel,
            int unitCount,
            MissionMessenger missionMessenger,
            IGameDataManager gameDataManager,
            PathService pathService,
            AreaEffectObserver areaEffectObserver,
            GoldService goldService,
            IPerkService perkService,
            IMissionDataManager missionDataManager,
            SoilService soilService,
            ReserveLocationService reserveLocationService,
            UnitFactory unitFactory,
            ItemService itemService,
            ITickObserver tickObserver,
            IBuffFactory buffFactory,
            IBuffService buffService,
            TrainingCampObserver trainingCampObserver,
            int? maxUnitsCount = null) : this(location, campModel, missionMessenger, gameDataManager, pathService,
            areaEffectObserver, goldService, perkService, missionDataManager, soilService, reserveLocationService,
            unitFactory, itemService, tickObserver, buffFactory, buffService, trainingCampObserver,maxUnitsCount:maxUnitsCount)
        {
            // Runs after the blocks exist, for the same reason as the single-unit constructor.
            SpawnGroup(unitCount);
        }

        private BaseWarriorCamp(Point location,
            ICampData campModel,
            MissionMessenger missionMessenger,
            IGameDataManager gameDataManager,
            PathService pathService,
            AreaEffectObserver areaEffectObserver,
            GoldService goldService,
            IPerkService perkService,
            IMissionDataManager missionDataManager,
            SoilService soilService,
            ReserveLocationService reserveLocationService,
            UnitFactory unitFactory,
            ItemService itemService,
            ITickObserver tickObserver,
            IBuffFactory buffFactory,
            IBuffService buffService,
            TrainingCampObserver trainingCampObserver,
            Queue<Cell> unitOrderedPositions = null,
            int? maxUnitsCount = null) : base(campModel, location, missionMessenger, missionDataManager, reserveLocationService, soilService, pathService, gameDataManager, unitFactory, goldService, maxUnitsCount, unitOrderedPositions)
        {
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;
            _areaEffectObserver = areaEffectObserver;
            _goldService = goldService;
            _missionDataManager = missionDataManager;
            _tickObserver = tickObserver;
            // The perk block applies camp perks to units and uses the camp's Tags.
            _perkBlock = new UnitedPerkBlock<IUnit>(PerkTarget.Unit, Tags, perkService);
            _elementProviderBlock = new UnitedElementProviderBlock(this, missionMessenger);

            _buffBlock = new BuffBlock(this, missionMessenger, itemService, gameDataManager, buffFactory, buffService,
                false);
            // These four registrations are undone in Disposed; dropping either side would leave
            // the camp receiving ticks, effects or events after disposal.
            _tickObserver.RegisterTickConsumer(this);
            areaEffectObserver.RegisterRecipient(this);
            missionMessenger.OnWaveDefeated += OnWaveDefeated;
            missionMessenger.OnOrxKilled += OrxKilled;

            _trainingCampObserver = trainingCampObserver;

        }

        #endregion

        #region METHODS
        
        /// <summary>
        /// The element is set through the perk block, not through the element provider block.
        /// </summary>
        public void SetElement(Element element)
        {
            _perkBlock.SetElement(element);
        }

        #region agent

        public void AreaEffectAdded(AreaEffect areaEffect)
        {
            // Area-effect perks go straight to the perk block, so OnPerksChanged is not raised for
            // them.
            if (areaEffect.Perk != null) _perkBlock.AddPerk(areaEffect.Perk);
        }

        public void AreaEffectRemoved(AreaEffect areaEffect)
        {
            // A perk takes precedence; the area buff is removed by code only when the effect
            // carries no perk.
            if (areaEffect.Perk != null) _perkBlock.RemovePerk(areaEffect.Perk);
            else if(areaEffect.BuffCode != null)_buffBlock.RemoveAreaBuff(areaEffect.BuffCode);
        }

        #endregion

        public void AddBuff(IBuffData buffData) => _buffBlock.AddBuff(buffData, false);

        public void RemoveBuff(string buffGroupCode) => _buffBlock.RemoveBuff(buffGroupCode);

        public void OnTick(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
            // Per tick, only the buff block is advanced, with the game speed and frame time passed
            // on unchanged.
            _buffBlock.OnUpdate(gameSpeed, deltaTime);
        }

        public void BuffAdded(IBuff buff)
        {
        }

        public void BuffRemoved(IBuff buff)
        {
        }

        protected override void LocationChanged(LocationsChangedEventArgs eventArgs)
        {
            base.LocationChanged(eventArgs);
            // Base handling runs first, so subscribers see the camp after its own location update.
            OnLocationsChanged?.Invoke(this, eventArgs);
        }

        protected override void UnitCreated(ICampUnit unit)
        {
            base.UnitCreated(unit);
            // The unit is linked with the camp's current element, read from the first unit.
            _perkBlock.AddDependentEntity(unit, Element);
            _elementProviderBlock.AddDependentEntity(unit);
        }

        /// <summary>
        /// False unless the card may target camps; otherwise every spell on the card must be
        /// applicable, and the loop stops at the first one that is not. A card with no spells
        /// passes.
        /// </summary>
        public bool CanCastSpell(ICardData cardData)
        {
            if (!cardData.CardSpawnTargets.Contains(EntityType.Camp)) return false;
            var allApply = true;
            foreach (var spellCode in cardData.Spells)
            {
                if (!CanApplySpell(spellCode))
                {
                    allApply = false;
                    break;
                }
            }
            return allApply;
        }

        private bool CanApplySpell(string spellCode)
        {
            SpellModel spellModel = _gameDataManager.Spells.GetItem(spellCode);
            // Only four spell types depend on the camp's state; any other type is accepted.
            switch (spellModel.SpellType)
            {
                case SpellType.ChangeWarriorModel:
                    return CampModel.CanChangeModel;
                case SpellType.SetDictate:
                    // The dictate code comes from the spell's settings under the "DictateCode"
                    // key.
                    return CanApplyChangeDictateSpell(spellModel.Settings["DictateCode"]);
                case SpellType.SetCommander:
                    return CanApplyChangeCommander(spellModel);
                case SpellType.Restore:
                    // A restore spell is only castable while the camp reports it needs restoring.
                    return NeedRestore;
            }
            return true;
        }

        protected abstract bool CanApplyChangeDictateSpell(string dictateCode);
        protected abstract bool CanApplyChangeCommander(SpellModel spellModel);

        private void OnWaveDefeated(object sender, WaveDefeatedEventArgs eventArgs)
        {
            // Each defeated wave restores the camp through the base class.
            Restore();
        }

        #region PERKS

        public void ResetPerks(List<Perk> initialPerks, HashSet<string> blockedPerks, Element initialElement)
        {
            // Always throws; perks on this camp are not reset through this call.
            throw new NotSupportedException();
        }

        public bool CanAddNewPerk(Perk perk)
        {
            return _perkBlock.CanAddNewPerk(perk);
        }

        /// <summary>
        /// Each perk-changing method below raises OnPerksChanged once after the block has changed;
        /// CanAddNewPerk and BlockPerk raise nothing.
        /// </summary>
        public void AddPerk(Perk perk)
        {
            _perkBlock.AddPerk(perk);
            OnPerksChanged?.Invoke(this,EventArgs.Empty);
        }

        public void AddPerks(List<Perk> perks)
        {
            _perkBlock.AddPerks(perks);
            OnPerksChanged?.Invoke(this,EventArgs.Empty);

        }

        public void RemovePerk(Perk perk)
        {
            _perkBlock.RemovePerk(perk);

            OnPerksChanged?.Invoke(this,EventArgs.Empty);

        }

        public void RemovePerks(List<Perk> perks)
        {
            _perkBlock.RemovePerks(perks);

            OnPerksChanged?.Invoke(this,EventArgs.Empty);

        }

        public void ReplacePerk(Perk currentPerk, Perk nextPerk)
        {
            _perkBlock.ReplacePerk(currentPerk, nextPerk);
            OnPerksChanged?.Invoke(this,EventArgs.Empty);

        }

        public void BlockPerk(string perkCode)
        {
            _perkBlock.BlockPerk(perkCode);
        }
        #endregion
        
        /// <summary>
        /// Gathers every camp in the square around this location, leaving out the centre cell as the
        /// true argument asks, folds their attributes into one perk on this camp, then asks them to
        /// be destroyed. Example: combineRatio 20 plus a zone bonus of 10 gives 0.3 for
        /// each camp.
        /// </summary>
        public void Union(int range, float combineRatio)
        {
            // Each location is matched against a camp's single Location point, so a camp is
            // gathered only if that point lies in the square.
            var locations = Location.GetSquareRangeHashSet(range, true);

            var camps = _missionDataManager
                .Camps
                .Values
                .Where(x => locations.Contains(x.Location))
                .ToArray();

            // With no neighbours, nothing is merged or destroyed and the zone bonus is never
            // queried.
            if (camps.Length < 1) return;

            // Every gathered camp gets the same ratio; without a zone bonus, 15 becomes 0.15.
            combineRatio += _trainingCampObserver.GetZoneBonus(Location);
            combineRatio /= 100;

            // The list is borrowed from a pool and returned when the using block ends, so the perk
            // must be built inside it.
            using (CollectionPool<List<Tuple<IEntityToCombine, float>>, Tuple<IEntityToCombine, float>>
                   .Get(out var attrProvidersAndRatios))
            {
                foreach (var campToUnion in camps)
                {
                    attrProvidersAndRatios.Add(new Tuple<IEntityToCombine, float>(campToUnion, combineRatio));
                }

                // The merged perk goes through AddPerk, so OnPerksChanged is raised once.
                AddPerk(PerkHelper.GetCombinedAttributesPerk(
                    attrProvidersAndRatios,
                    "perk_template_combined_stats",
                    _gameDataManager
                ));
            }


            // The centre cell is left out of the range, so this camp is never asked to destroy
            // itself.
            foreach (var campToUnion in camps)
            {
                // Destruction is requested only after the perk is built, so the camps' attributes
                // are read while the camps still exist.
                campToUnion.RequestDestroy();
            }

            
        }

        #endregion

        private void OrxKilled(object sender, UnitKilledEventArgs e)
        {
            // Silver is credited only when the killer's Id matches one of this camp's units.
            if (Units.Any(x => x.Id == e.Murderer?.Id))
            {
                var silverPerKill = GetAttributeValue<int>(AttributeEnum.SilverPerKill);
                // A camp with no silver-per-kill attribute value skips the service call.
                if (silverPerKill != 0)
                {
                    // The generator is keyed by this camp's Id and located at its Location.
                    _goldService.UpdateSilverGenerator(Id,silverPerKill, Location, null);
                }
            }
        }
        
        protected override void Disposed()
        {
            // Base disposal runs first, then the constructor's registrations are undone and the
            // three blocks are disposed.
            base.Disposed();
            _areaEffectObserver.RemoveRecipient(this);
            _missionMessenger.OnWaveDefeated -= OnWaveDefeated;
            _missionMessenger.OnOrxKilled -= OrxKilled;

            _tickObserver.RemoveTickConsumer(this);
            _perkBlock.Dispose();
            _buffBlock.Dispose();
            _elementProviderBlock.Dispose();
        }
    }
}
