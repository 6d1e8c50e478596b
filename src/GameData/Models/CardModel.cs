/*
 * Holds one card's data definition as a serializable record, plus values derived from the rest of
 * the game data. Plain properties come from the data; the upgrade links, tier, tile, spawn-object
 * models and map flags are set from outside through the Set methods. Precalculate then resolves
 * the card's spell, building, tile and plugin codes against a GameDataModel to fill the boreal,
 * holiday, contract and adaptation fields. ResetLocalizationCache builds Description. Validate
 * only logs through Debug.LogError and never throws, and its UseCount check relies on Precalculate
 * having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models.DescriptionBuilders;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class CardModel : IEntityModel, ICardData, IModelWithPrecalculate
    {
        /// <summary>
        /// Lowest tier; a newly constructed card holds this tier until SetTier replaces it.
        /// </summary>
        public const int MinTier = 1;
        
        /// <summary>
        /// Codes of the next and previous card in the upgrade chain, null until their Set methods
        /// run; Validate treats an empty next code as the last card in the chain.
        /// </summary>
        private string _upgradeNextCardCode;
        private string _upgradePrevCardCode;
        private int _tier;
        private CampModel _spawnObjectCampModel;
        /// <summary>
        /// This field and the five below it are written only by Precalculate, and stay null or
        /// false before it runs or when the card has a UniversalCardTag.
        /// </summary>
        private string _borealUnitCode;
        private bool _isHoliday;
        private bool _isContract;
        private bool _hasHolidayPower;
        private bool _isBorealShop;
        private ElementCode[] _adaptationElementCodes;

        public string UpgradeNextCardCode => _upgradeNextCardCode;
        public string UpgradePrevCardCode => _upgradePrevCardCode;
        /// <summary>
        /// Written only through SetUpgradeList, with no copy or check.
        /// </summary>
        public string[] UpgradeList { get; private set; }
        public string BorealUnitCode => _borealUnitCode; // Only for Tile Cards
        public ElementCode[] AdaptationElementCodes => _adaptationElementCodes;
        public int Tier => _tier;
        public bool IsContract => _isContract;
        public bool IsBorealShop => _isBorealShop;
        public bool HasHolidayPower => _hasHolidayPower;
        /// <summary>
        /// These five flags default to false and change only through their matching Set methods.
        /// </summary>
        public bool HasCastles { get; private set; }
        public bool HasRoads { get; private set; }
        public bool HasNomadLand { get; private set; }
        public bool HasObstacles { get; private set; }
        public bool SpawnsCamp { get; private set; }
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Description { get; private set; }
        public string MissionDescriptionTranslation { get; set; }
        public string LoreTranslation { get; set; }
        public AttributeEnum[] DescriptionAttributes { get; set; }
        public string CardFormPresetCode { get; set; }
        public string[] Tags { get; set; }
        public CardType CardType { get; set; }
        public string UniversalCardTag { get; set; }

        public bool IsDeathGrow { get; set; }
        public bool IsLoop { get; set; }
        public bool IsStatic { get; set; }
        public bool IsFavourite { get; set; }
        public bool RememberUseCountDuringCampaign { get; set; }
        public TileModel TileModel { get; private set; }
        public int TileViewRotationIndex { get; set; }
        public bool IsCurse { get; set; }
        public bool IsOrxCard { get; set; }
        public CardRareType CardRareType { get; set; }
        public string[] HoverImages { get; set; }
        public string RuneCode { get; set; }
        public string[] Spells { get; set; }
        public bool HasZoneInteraction { get; set; }
        public string ArtifactCode { get; set; }
        public bool HasXPrice { get; set; }
        public int Price { get; set; }
        public int CorruptionPrice { get; set; }
        /// <summary>
        /// Nullable; Validate requires exactly 1 when BorealUnitCode is set, so both null and 2 are
        /// reported there.
        /// </summary>
        public int? UseCount { get; set; }
        public bool IsGoldScale { get; set; }
        public bool IsGoldMultiplier { get; set; }
        public bool Unplayable { get; set; }
        public bool ExhaustOnRedraw { get; set; }
        public bool FreeMove { get; set; }
        public bool ExcludeFromRewards { get; set; }
        public bool ExcludeFromCrossFactionRewards { get; set; }
        public string Image { get; set; }
        public List<string> Tooltips { get; set; }
        public string FractionCode { get; set; }
        public bool ExcludeFromEncyclopedia { get; set; }
        public string[] ExcludeFromFractions { get; set; }
        /// <summary>
        /// Nullable; the boreal-shop, holiday and holiday-power lookups need it to equal Building
        /// on a Spawn-type card.
        /// </summary>
        public CardSpawnObject? CardSpawnObject { get; set; }
        public List<EntityType> CardSpawnTargets { get; set; }
        /// <summary>
        /// For Spawn-building cards, Precalculate looks this code up in gameDataModel.Buildings.
        /// </summary>
        public string SpawnObjectCode { get; set; }
        public IBuildingModel<string> SpawnObjectBuildingModel { get; private set; }
        public IUnitModel SpawnObjectUnitModel { get; private set; }
        /// <summary>
        /// Exposes the camp model stored by SetSpawnObjectCampModel through the ICampData
        /// interface.
        /// </summary>
        public ICampData SpawnObjectCampData => _spawnObjectCampModel;
        public int SpawnObjectCount { get; set; }
        public bool IsSealed { get; set; }
        public bool IsHoliday => _isHoliday;

        public CardModel()
        {
            if (IsOrxCard)
            {
                _tier = MinTier+4;
            }
            else
            {
                _tier = MinTier;
            }

            // Starts as an empty list, so a freshly constructed card has a non-null
            // CardSpawnTargets.
            CardSpawnTargets = new List<EntityType>();
        }

        public void SetUpgradeNextCard(string upgradeNextCardCode)
        {
            _upgradeNextCardCode = upgradeNextCardCode;
        }

        public void SetUpgradePrevCard(string upgradePrevCardCode)
        {
            _upgradePrevCardCode = upgradePrevCardCode;
        }

        public void SetTier(int tier)
        {
            _tier = tier;
        }

        public void Validate(IGameDataManager gameDataManager)
        {
            // Without a Code the later messages cannot name the card, so validation stops here;
            // every later check logs and continues, so one pass reports all remaining problems.
            if (string.IsNullOrEmpty(Code))
            {
                Debug.LogError("Field 'Code' is EMPTY!");
                return;
            }

            if (string.IsNullOrEmpty(TitleTranslation))
            {
                Debug.LogError($"{this.GetType().Name} '{Code}' - Field 'TitleTranslation' is REQUIRED!");
            }

            // Only null fails this check; an empty string passes, unlike the string.IsNullOrEmpty
            // checks around it.
            if (CardFormPresetCode == null)
            {
                Debug.LogError($"{this.GetType().Name} '{Code}' - Field 'CardFormModel' is REQUIRED!");
            }

            switch (CardType)
            {
                case CardType.Undefined:
                    Debug.LogError($"{this.GetType().Name} '{Code}' - Field 'CardType' is REQUIRED!");
                    break;
                case CardType.Spell:
                case CardType.Weapon:
                case CardType.Dictate:
                case CardType.Commander:
                case CardType.Adviser:
                    // These five types need at least one spell unless the card has a
                    // UniversalCardTag; a null or empty Spells array with no tag logs an error.
                    if (string.IsNullOrEmpty(UniversalCardTag) && (Spells == null || !Spells.Any()))
                    {
                        Debug.LogError(
                            $"{this.GetType().Name} '{Code}' - Field 'Spells' is REQUIRED for Cards of Type 'Spell'!");
                    }

                    break;
                case CardType.Artifact:
                    if (string.IsNullOrEmpty(ArtifactCode))
                    {
                        Debug.LogError(
                            $"{this.GetType().Name} '{Code}' - Field 'ArtifactCode' is REQUIRED for Cards of Type 'Artifact'!");
                    }

                    break;
                // Tile, Spawn, Rune, Tower and AllTower have no type-specific required fields
                // here.
                case CardType.Tile:
                    break;
                case CardType.Spawn:
                    break;
                case CardType.Rune:
                    break;
                case CardType.Tower:
                    break;
                case CardType.AllTower:
                    break;
                // Reached by any CardType value not listed above, such as a number cast to
                // CardType that has no named member.
                default:
                    Debug.LogError(String.Format($"{this.GetType().Name} '{Code}' - Field 'CardType' value '{CardType}' is INVALID!"));
                    break;
            }

            if (string.IsNullOrEmpty(Image))
            {
                Debug.LogError($"{this.GetType().Name} '{Code}' - Field 'Image' is REQUIRED!");
            }

            // IsDeathGrow is allowed only while UpgradeNextCardCode is set; an empty next code
            // marks the last card of the upgrade chain.
            if (IsDeathGrow && string.IsNullOrEmpty(UpgradeNextCardCode))
            {
                Debug.LogError($"{this.GetType().Name} '{Code}' - Field 'IsDeathGrow' should be FALSE on max card tier!");
            }

            // BorealUnitCode is filled only by Precalculate, so this check has no effect unless
            // Precalculate ran first.
            if (!string.IsNullOrEmpty(BorealUnitCode))
            {
                if (UseCount != 1)
                {
                    Debug.LogError($"{this.GetType().Name} '{Code}' - Field 'UseCount'={UseCount} should be 1!");
                }
            }
        }

        /// <summary>
        /// The Set methods below write state without any checks; each later call overwrites the
        /// value from the earlier one.
        /// </summary>
        public void SetHasCastles(bool hasCastles)
        {
            HasCastles = hasCastles;
        }

        public void SetHasRoads(bool hasRoads)
        {
            HasRoads = hasRoads;
        }

        public void SetHasNomadLand(bool hasNomadLand)
        {
            HasNomadLand = hasNomadLand;
        }

        public void SetSpawnsCamp(bool spawnsCamp)
        {
            SpawnsCamp = spawnsCamp;
        }

        public void SetUpgradeList(string[] upgradeUpgradeList)
        {
            UpgradeList = upgradeUpgradeList;
        }

        public void SetSpawnObjectUnitModel(IUnitModel model)
        {
            SpawnObjectUnitModel = model;
        }

        public void SetSpawnObjectCampModel(CampModel model)
        {
            _spawnObjectCampModel = model;
        }

        public void SetSpawnObjectBuildingModel(IBuildingModel<string> model)
        {
            SpawnObjectBuildingModel = model;
        }

        public void SetHasObstacles(bool hasObstacle)
        {
            HasObstacles = hasObstacle;
        }

        public void SetTile(TileModel tile)
        {
            TileModel = tile;
        }

        /// <summary>
        /// Resolves codes once and caches the results in private fields. Every lookup uses Single,
        /// which throws InvalidOperationException if a referenced code is missing from its
        /// collection or appears more than once.
        /// </summary>
        public void Precalculate(GameDataModel gameDataModel)
        {
            // Cards with a UniversalCardTag skip all derivation and keep null or false in the six
            // derived fields.
            if (!string.IsNullOrEmpty(UniversalCardTag))
            {
                return;
            }
            
            _borealUnitCode = GetBorealUnitCode(gameDataModel);
            _adaptationElementCodes = GetAdaptationElementCodes(gameDataModel);
            _isHoliday = GetIsHoliday(gameDataModel);
            _isContract = GetIsContract(gameDataModel);
            _isBorealShop = GetIsBorealShop(gameDataModel);
            _hasHolidayPower = GetHasHolidayPower(gameDataModel);
        }

        /// <summary>
        /// True only for a Spawn card that places a Building whose plugins include a BorealShop
        /// plugin; the plugin search is left to BaseBuildingModel.HasPluginOfType.
        /// </summary>
        private bool GetIsBorealShop(GameDataModel gameDataModel)
        {
            if (CardType != CardType.Spawn || CardSpawnObject != Enums.CardSpawnObject.Building)
            {
                return false;
            }

            var buildingModel = gameDataModel.Buildings.Single(x => x.Code == SpawnObjectCode);
            return BaseBuildingModel<string>.HasPluginOfType(buildingModel.Plugins, PluginType.BorealShop, gameDataModel);
        }

        /// <summary>
        /// Same Spawn-building filter as GetIsBorealShop, but it tests for a HolidayEmpower plugin.
        /// </summary>
        private bool GetHasHolidayPower(GameDataModel gameDataModel)
        {
            if (CardType != CardType.Spawn || CardSpawnObject != Enums.CardSpawnObject.Building)
            {
                return false;
            }

            var buildingModel = gameDataModel.Buildings.Single(x => x.Code == SpawnObjectCode);
            return BaseBuildingModel<string>.HasPluginOfType(buildingModel.Plugins, PluginType.HolidayEmpower, gameDataModel);
        }

        /// <summary>
        /// Only Spell-type cards can be contracts. Select is lazy and Any stops at the first
        /// StartContract spell, so spell codes after that one are never looked up.
        /// </summary>
        private bool GetIsContract(GameDataModel gameDataModel)
        {
            if (CardType is CardType.Spell && !Spells.IsNullOrEmpty())
            {
                return Spells
                    .Select(spellCode => gameDataModel.Spells.Single(x => x.Code == spellCode))
                    .Any(spellModel => spellModel.SpellType == SpellType.StartContract);
            }

            return false;
        }

        /// <summary>
        /// Same Spawn-building filter as GetIsBorealShop; the decision over the building's plugins
        /// is left to BaseBuildingModel.GetIsHoliday.
        /// </summary>
        private bool GetIsHoliday(GameDataModel gameDataModel)
        {
            if (CardType is not CardType.Spawn || CardSpawnObject != Enums.CardSpawnObject.Building)
            {
                return false;
            }

            var buildingModel = gameDataModel.Buildings.Single(x => x.Code == SpawnObjectCode);
            return BaseBuildingModel<string>.GetIsHoliday(buildingModel.Plugins, gameDataModel);
        }

        private string GetBorealUnitCode(GameDataModel gameDataModel)
        {
            if (CardType != CardType.Tile)
            {
                return null;
            }

            // The tile is found by the card's own Code, so a Tile card's code must match exactly
            // one tile entry.
            var tileModel = gameDataModel.Tiles.Single(x => x.Code == Code);
            if (tileModel.Buildings.IsNullOrEmpty())
            {
                return null;
            }

            // Only the tile's first building is considered.
            var buildingCode = tileModel.Buildings[0].BuildingCode;
            var buildingModel = gameDataModel.Buildings.Single(x => x.Code == buildingCode);
            if (!buildingModel.Plugins.IsNullOrEmpty())
            {
                // Plugins are checked in listed order, and the UnitCode setting of the first
                // BorealCamp plugin is returned.
                foreach (string pluginCode in buildingModel.Plugins)
                {
                    var plugin = gameDataModel.Plugins.Single(x => x.Code == pluginCode);
                    if (plugin.Type == PluginType.BorealCamp)
                    {
                        return plugin.Settings["UnitCode"];
                    }
                }
            }

            return null;
        }

        private ElementCode[] GetAdaptationElementCodes(GameDataModel gameDataModel)
        {
            // Only Spell-type cards are handled. A null Spells array returns null, and an empty
            // one also returns null because the loop never runs.
            if (CardType != CardType.Spell)
            {
                return null;
            }

            if (Spells == null)
            {
                return null;
            }

            ElementCode[] result = null;
            // Every spell is scanned, and a later contract overwrites an earlier one. For spells
            // [A, B] that both start contracts with codes set, B's codes are returned; if B's
            // contract has null codes, A's codes are kept.
            foreach (string spellCode in Spells)
            {
                var spellModel = gameDataModel.Spells.Single(x => x.Code == spellCode);
                if (spellModel.SpellType == SpellType.StartContract)
                {
                    // Each StartContract spell must carry a ContractCode setting that names
                    // exactly one contract.
                    string contractCode = spellModel.Settings["ContractCode"];
                    var contractModel = gameDataModel.Contracts.Single(x => x.Code == contractCode);
                    if (contractModel.AdaptationElementCodes != null)
                    {
                        result = contractModel.AdaptationElementCodes;
                    }
                }
            }

            return result;
        }

        public void ResetLocalizationCache(GameDataModel gameDataModel)
        {
            // Description stays null until this is called; each call replaces it with the
            // factory's result for this card.
            Description = DescriptionBuilderFactory.GetDescription(this, gameDataModel);
        }
    }
}
