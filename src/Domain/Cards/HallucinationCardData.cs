/*
 * Presents a card whose data comes from a template CardModel, plus a spawn camp, a spawn count and
 * a fraction code supplied at construction. Nearly every ICardData member forwards to the template
 * on each read, so nothing is cached and the card reflects whatever the template returns at that
 * moment. A handful of members ignore the template and return fixed values instead: no description
 * text, an empty boreal unit code, no adaptation elements, and false for the contract, boreal shop
 * and holiday flags.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Cards
{
    public class HallucinationCardData : ICardData
    {
        /// <summary>
        /// Backs every forwarded member and is never reassigned after construction; a null template
        /// makes each forwarded getter throw a NullReferenceException on access.
        /// </summary>
        private readonly CardModel _cardTemplateModel;

        /// <summary>
        /// Comes from the constructor rather than the template, so two instances built on one
        /// template can spawn different camps.
        /// </summary>
        public ICampData SpawnObjectCampData { get; }
        /// <summary>
        /// Holds the constructor's unitsCount as given; no range check is made, so zero or negative
        /// counts pass through unchanged.
        /// </summary>
        public int SpawnObjectCount { get; }
        public string FractionCode { get; }
        public string Code => _cardTemplateModel.Code;

        public string TitleTranslation => _cardTemplateModel.TitleTranslation;
        public string DescriptionTranslation => _cardTemplateModel.DescriptionTranslation;
        /// <summary>
        /// Null whatever the template holds; only the translated description and its attributes are
        /// forwarded.
        /// </summary>
        public string Description => null;
        public AttributeEnum[] DescriptionAttributes => _cardTemplateModel.DescriptionAttributes;
        public string MissionDescriptionTranslation => _cardTemplateModel.MissionDescriptionTranslation;
        public string Image => _cardTemplateModel.Image;
        public string[] HoverImages => _cardTemplateModel.HoverImages;
        public string CardFormPresetCode => _cardTemplateModel.CardFormPresetCode;
        public List<string> Tooltips => _cardTemplateModel.Tooltips;
        public int Price => _cardTemplateModel.Price;
        public bool HasXPrice => _cardTemplateModel.HasXPrice;
        public int CorruptionPrice => _cardTemplateModel.CorruptionPrice;
        public int? UseCount => _cardTemplateModel.UseCount;
        public bool RememberUseCountDuringCampaign => _cardTemplateModel.RememberUseCountDuringCampaign;
        public int Tier => _cardTemplateModel.Tier;
        public string UpgradePrevCardCode => _cardTemplateModel.UpgradePrevCardCode;
        public string UpgradeNextCardCode => _cardTemplateModel.UpgradeNextCardCode;
        public string[] UpgradeList => _cardTemplateModel.UpgradeList;
        public bool IsOrxCard => _cardTemplateModel.IsOrxCard;
        public CardType CardType => _cardTemplateModel.CardType;
        public CardRareType CardRareType => _cardTemplateModel.CardRareType;
        public TileModel TileModel => _cardTemplateModel.TileModel;
        public int TileViewRotationIndex => _cardTemplateModel.TileViewRotationIndex;
        public CardSpawnObject? CardSpawnObject => _cardTemplateModel.CardSpawnObject;

        public List<EntityType> CardSpawnTargets => _cardTemplateModel.CardSpawnTargets;

        public string SpawnObjectCode => _cardTemplateModel.SpawnObjectCode;
        public IUnitModel SpawnObjectUnitModel => _cardTemplateModel.SpawnObjectUnitModel;
        public IBuildingModel<string> SpawnObjectBuildingModel => _cardTemplateModel.SpawnObjectBuildingModel;
        /// <summary>
        /// An empty string rather than null, unlike the other fixed overrides here, so a caller
        /// testing only for null sees a value.
        /// </summary>
        public string BorealUnitCode => string.Empty;
        /// <summary>
        /// Fixed to null, so callers must handle a missing array rather than an empty one.
        /// </summary>
        public ElementCode[] AdaptationElementCodes => null;

        public bool SpawnsCamp => _cardTemplateModel.SpawnsCamp;
        public string ArtifactCode => _cardTemplateModel.ArtifactCode;
        public string RuneCode => _cardTemplateModel.RuneCode;
        public string[] Spells => _cardTemplateModel.Spells;

        public bool IsFavourite => _cardTemplateModel.IsFavourite;

        public bool IsStatic => _cardTemplateModel.IsStatic;

        public bool IsLoop => _cardTemplateModel.IsLoop;

        public bool IsGoldScale => _cardTemplateModel.IsGoldScale;

        public bool IsDeathGrow => _cardTemplateModel.IsDeathGrow;

        public bool FreeMove => _cardTemplateModel.FreeMove;

        public bool IsGoldMultiplier => _cardTemplateModel.IsGoldMultiplier;

        public bool ExhaustOnRedraw => _cardTemplateModel.ExhaustOnRedraw;

        public bool IsCurse => _cardTemplateModel.IsCurse;

        public bool Unplayable => _cardTemplateModel.Unplayable;

        public bool HasRoads => _cardTemplateModel.HasRoads;

        public bool HasNomadLand => _cardTemplateModel.HasNomadLand;

        /// <summary>
        /// This flag and the boreal shop and holiday flags below are fixed to false and never
        /// consult the template, so this card never counts as any of these even when its template
        /// does.
        /// </summary>
        public bool IsContract => false;

        public bool IsBorealShop => false;

        public bool HasHolidayPower => false;
        public bool HasCastles => _cardTemplateModel.HasCastles;
        public bool HasObstacles => _cardTemplateModel.HasObstacles;
        public bool HasZoneInteraction => _cardTemplateModel.HasZoneInteraction;
        public bool IsHoliday => false;

        public string UniversalCardTag => _cardTemplateModel.UniversalCardTag;
        public bool ExcludeFromEncyclopedia => _cardTemplateModel.ExcludeFromEncyclopedia;

        /// <summary>
        /// Stores the arguments without validation or transformation; a null campData or
        /// fractionCode is exposed as null.
        /// </summary>
        public HallucinationCardData(CardModel cardTemplateModel, ICampData campData, int unitsCount, string fractionCode)
        {
            _cardTemplateModel = cardTemplateModel;
            SpawnObjectCampData = campData;
            SpawnObjectCount = unitsCount;
            FractionCode = fractionCode;
        }
    }
}
