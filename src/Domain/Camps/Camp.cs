/*
 * A movable warrior camp that adds a dictate, runes, a weapon and a commander on top of the base
 * warrior camp. Both constructors hand their services to the base, register the camp as an
 * anti-decoration target on its own location cell, and build a rune block sized from the camp
 * model's RuneSlots attribute. The current dictate lives in one property whose setter disposes the
 * old dictate and raises OnDictateChanged, so replacing or clearing a dictate ends the previous
 * dictate's effects. Rune slots grow when warriors are added or the camp model changes. Moves may
 * also target active fight club locations, and sending the camp to one disbands it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Camps.Dictates;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Camps
{
    public class Camp : BaseWarriorCamp, IWarriorCamp, IMovableCamp, IEntityAntiDecor, IEntityWithDictate, IEntityWithCommander
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IGameDataManager _gameDataManager;
        private readonly IPerkService _perkService;
        private readonly IMissionDataManager _missionDataManager;
        private readonly MotivationObserver _motivationObserver;
        private readonly FightClubService _fightClubService;

        private string _currentWeaponCode;
        public string WeaponCode => _currentWeaponCode;

        /// <summary>
        /// Holds a single cell, built from the camp location in each constructor.
        /// </summary>
        private readonly Cell[] _antiDecorationCells;
        public Cell[] AntiDecorationCells => _antiDecorationCells;

        private IDictate _currentDictate;
        /// <summary>
        /// Assigning the same instance does nothing. Any other assignment disposes the old dictate
        /// first, then stores the new one and raises OnDictateChanged; assigning null therefore
        /// disposes the current dictate and leaves DictateCode null.
        /// </summary>
        private IDictate CurrentDictate
        {
            get => _currentDictate;
            set
            {
                if (_currentDictate != value)
                {
                    _currentDictate?.Dispose();

                    _currentDictate = value;
                    OnDictateChanged?.Invoke();
                }
            }
        }

        public bool CanChangeDictate => CampModel.CanChangeDictate;

        public string DictateCode => CurrentDictate?.Code;
        public string DictateImage => CurrentDictate?.Image;
        public string DictateFlagpolePrefab => CurrentDictate?.FlagpolePrefab;

        public event Action OnDictateChanged;

        private readonly RuneBlock _runeBlock;
        /// <summary>
        /// The rune slot count last reported to the rune block. CampModelChanged adds only the
        /// difference between this count and the new one.
        /// </summary>
        private int _runeSlotCount;

        public List<Perk> RunePerks => _runeBlock.RunePerks;
        public int RuneSlotCount => _runeBlock.RuneSlotCount;

        private CommanderModel _currentCommanderModel;
        public string CommanderCode => _currentCommanderModel?.Code;

        private Warrior _commanderUnit;

        /// <summary>
        /// Subtracts one from Units.Count once a commander model is set, so a camp with 6 units and
        /// a commander reports 5 warriors.
        /// </summary>
        public int WarriorsCount
        {
            get
            {
                if (_currentCommanderModel != null) return Units.Count - 1;

                return Units.Count;
            }
        }

        public Camp(Point location, ICampData campModel, Cell spawnCell, MissionMessenger missionMessenger, 
            IGameDataManager gameDataManager, PathService pathService, AreaEffectObserver areaEffectObserver,
            GoldService goldService, IPerkService perkService, IMissionDataManager missionDataManager, SoilService soilService,
            ReserveLocationService reserveLocationService, UnitFactory unitFactory, ItemService itemService, ITickObserver tickObserver, 
            IBuffFactory buffFactory, IAntiDecorationObserver antiDecorationObserver, IBuffService buffService, TrainingCampObserver trainingCampObserver,
            MotivationObserver motivationObserver, INeuroObserver neuroObserver,
            FightClubService fightClubService) :
            base(location, campModel,
                spawnCell, missionMessenger, gameDataManager, pathService, areaEffectObserver,
                goldService, perkService, missionDataManager, 
                soilService, reserveLocationService, unitFactory, itemService, tickObserver, buffFactory, buffService, trainingCampObserver)
        {
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;
            _perkService = perkService;
            _missionDataManager = missionDataManager;
            _motivationObserver = motivationObserver;
            _fightClubService = fightClubService;

            _antiDecorationCells = new Cell[] { location.ToCell() };

            antiDecorationObserver.RegisterTarget(this);

            // CampModel is read only after the base constructor has run, and the rune block starts
            // with this many slots.
            _runeSlotCount = GetRuneSlotCountFromCampModel(CampModel);
            _runeBlock = new RuneBlock(this, EntityType, _runeSlotCount, perkService, neuroObserver);
        }

        /// <summary>
        /// Does the same setup as the spawn-cell constructor but builds the base from a unit count;
        /// neuroObserver and motivationObserver come in the opposite order here.
        /// </summary>
        public Camp(
            Point location, 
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
            IAntiDecorationObserver antiDecorationObserver, 
            IBuffService buffService, 
            TrainingCampObserver trainingCampObserver,
            INeuroObserver neuroObserver,
            MotivationObserver motivationObserver,
            FightClubService fightClubService)
            : base(
                location, campModel, 
                unitCount, missionMessenger, gameDataManager, pathService, areaEffectObserver,goldService, perkService, 
                missionDataManager, 
                soilService, reserveLocationService, unitFactory, itemService, tickObserver, buffFactory, buffService, trainingCampObserver)
        {
            _gameDataManager = gameDataManager;
            _perkService = perkService;
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
            _motivationObserver = motivationObserver;
            _fightClubService = fightClubService;

            _antiDecorationCells = new Cell[] { location.ToCell() };

            antiDecorationObserver.RegisterTarget(this);

            _runeSlotCount = GetRuneSlotCountFromCampModel(CampModel);
            _runeBlock = new RuneBlock(this, EntityType, _runeSlotCount, perkService, neuroObserver);
        }

        public bool CanAddRune(string runeCode)
        {
            return _runeBlock.CanAddRune(runeCode);
        }

        public void AddRune(string runeCode)
        {
            _runeBlock.AddRune(runeCode);
        }

        /// <summary>
        /// The weapon model is looked up before the code is stored, and ChangeModel then applies it
        /// together with the optional perk.
        /// </summary>
        public void AddWeapon(string weaponCode, Perk perk = null)
        {
            var weaponModel = _gameDataManager.Weapons.GetItem(weaponCode);
            _currentWeaponCode = weaponCode;

            ChangeModel(weaponModel, perk);
        }

        public void AddDictate(string dictateCode)
        {
            // Throws instead of ignoring the request when the camp model forbids dictate changes.
            if (!CanChangeDictate) throw new ApplicationException($"Camp - AddDictate: CanChangeDictate={CanChangeDictate}");

            // The factory builds the new dictate, which applies its perk and buffs, before the
            // setter disposes the old one, so for a moment both are active.
            CurrentDictate = DictateFactory.CreateDictate(_gameDataManager.Dictates.GetItem(dictateCode), this,
                _gameDataManager, _missionDataManager, _perkService, _missionMessenger, _motivationObserver);
        }

        /// <summary>
        /// Clearing disposes the dictate, which removes its perk and buffs, and raises
        /// OnDictateChanged; it does nothing when no dictate is set.
        /// </summary>
        public void ResetUnitsToDefaultBehaviour()
        {
            if(CurrentDictate != null)
            {
                CurrentDictate = null;
            }
        }

        public void AddCommander(string commanderCode)
        {
            var commanderModel = _gameDataManager.Commanders.GetItem(commanderCode);

            // When a commander is replaced, the previous card is returned at the camp location. A
            // Neuro commander's buff is also removed by the "Commander" group code before the new
            // buff is added.
            if (_currentCommanderModel != null)
            {
                if (_currentCommanderModel.Type == CommanderType.Neuro)
                {
                    RemoveBuff("Commander");
                }

                _missionMessenger.CommanderReturn(_currentCommanderModel.CardCode, Location);
            }

            IBuffData buffData;

            // Neuro and Recruiter commanders get their own buff data; every other type uses the
            // plain CommanderBuffData.
            switch (commanderModel.Type)
            {
                case CommanderType.Neuro:
                    buffData = new NeuroCommanderBuffData(this, commanderModel, _gameDataManager);
                    break;
                case CommanderType.Recruiter:
                    buffData = new RecruiterCommanderBuffData(this, commanderModel, _gameDataManager);
                    break;
                default:
                    buffData = new CommanderBuffData(this, commanderModel, _gameDataManager);
                    break;
            }

            AddBuff(buffData);
            AddPerk(_perkService.GetPerk(commanderModel.PlayElementPerkCode));
            _currentCommanderModel = commanderModel;

            // The commander unit is created only once and is reskinned on later commander changes.
            if (_commanderUnit == null)
            {
                _commanderUnit = CreateCommander(_currentCommanderModel.SkinName);
            }
            else
            {
                _commanderUnit.UpdateCommander(_currentCommanderModel.SkinName);
            }
        }

        #region Move

        /// <summary>
        /// Adds active fight club locations to the base move targets; the HashSet drops any
        /// location that is already present.
        /// </summary>
        protected override HashSet<Point> GetAvailableMoveLocations()
        {
            var locations = base.GetAvailableMoveLocations();
            var fightClubLocations = _fightClubService.GetActiveFightClubLocations();

            foreach (var fightClubLocation in fightClubLocations)
            {
                locations.Add(fightClubLocation);
            }

            return locations;
        }

        /// <summary>
        /// Returns whether the fight club accepted the camp at this location, and disbands the camp
        /// only in that case.
        /// </summary>
        protected override bool TryChangeMoveAction(Point location)
        {
            var hasMove = _fightClubService.TrySendToFightClub(location, this);

            if(hasMove)
            {
                Disband();
            }

            return hasMove;
        }
        #endregion

        #region Spells

        protected override bool CanApplyChangeCommander(SpellModel spellModel)
        {
            // A first commander is always allowed when the model permits changes; after that, the
            // spell must name a different CommanderCode.
            return CanChangeCommander && (_currentCommanderModel == null || _currentCommanderModel.Code != spellModel.Settings["CommanderCode"]);
        }

        protected override bool CanApplyChangeDictateSpell(string dictateCode)
        {
            // Allowed when dictate changes are permitted and either no dictate is set or the spell
            // names a different code.
            return CanChangeDictate && (DictateCode == null || DictateCode != dictateCode);
        }

        #endregion

        protected override void WarriorsAdded()
        {
            base.WarriorsAdded();
            // Adds the model's full rune slot count on each call, for example 2 more slots per
            // call when the model gives 2.
            _runeBlock.AddSlots(_runeSlotCount);
        }

        protected override void UnitCreated(ICampUnit unit)
        {
            base.UnitCreated(unit);

            // A newly created unit receives the current dictate's per-unit effect, such as the
            // shadow amulet buff.
            CurrentDictate?.CampUnitAdded(unit);
        }

        protected override void CampModelChanged(CampModel newCampModel)
        {
            base.CampModelChanged(newCampModel);

            var newRuneSlotCount = GetRuneSlotCountFromCampModel(newCampModel);
            // Only the difference is added. Going from 2 to 3 slots adds 1, and an unchanged count
            // passes 0.
            var extraRuneSlots = newRuneSlotCount - _runeSlotCount;

            _runeBlock.AddSlots(extraRuneSlots);
            _runeSlotCount = newRuneSlotCount;
        }

        private static int GetRuneSlotCountFromCampModel(ICampData campModel)
        {
            // Returns 0 when the model has no attribute list or no RuneSlots entry; otherwise the
            // basic value is cast to int.
            return (int)(campModel.Attributes?.FirstOrDefault(x => x.AttributeCode == AttributeEnum.RuneSlots)?.BasicValue ?? 0);
        }

        protected override void Destroy()
        {
            base.Destroy();

            // A camp destroyed while it has a commander returns the commander card at its location
            // after the base destruction.
            if (_currentCommanderModel != null)
            {
                _missionMessenger.CommanderReturn(_currentCommanderModel.CardCode, Location);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();

            // Calls Dispose directly instead of going through the setter, so OnDictateChanged is
            // not raised while the camp is disposed.
            CurrentDictate?.Dispose();
            _runeBlock.Dispose();
        }
    }
}
