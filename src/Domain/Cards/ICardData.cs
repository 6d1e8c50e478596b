/*
 * Declares the read-only description of a card for play and display. It covers translated texts
 * and images, prices and use limits, tier and upgrade links, card type and rarity, the tile it
 * places, what it spawns, the artifact, rune and spells it carries, and many flags that shape the
 * card's look and rules.
 */
using Orx.Core.Domain.Camps.Data;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using System.Collections.Generic;

namespace Orx.Core.Domain.Cards
{
    public interface ICardData
    {
        string Code { get; }
        string TitleTranslation { get; }
        string DescriptionTranslation { get; }

        //hud
        string Description { get; }
        AttributeEnum[] DescriptionAttributes { get; }

        string MissionDescriptionTranslation { get; }
        string Image { get; }
        string[] HoverImages { get; }

        string CardFormPresetCode { get; }
        List<string> Tooltips { get; }
        int Price { get; }
        bool HasXPrice { get; }
        int CorruptionPrice { get; }
        /// <summary>
        /// Nullable, so a card can have no use count at all.
        /// </summary>
        int? UseCount { get; }
        bool RememberUseCountDuringCampaign { get; }
        int Tier { get; }
        /// <summary>
        /// The previous and next codes link cards by code into an upgrade chain, and UpgradeList
        /// holds further codes.
        /// </summary>
        string UpgradePrevCardCode { get; }
        string UpgradeNextCardCode { get; }
        string[] UpgradeList { get; }

        bool IsOrxCard { get; }
        string FractionCode { get; }
        CardType CardType { get; }
        CardRareType CardRareType { get; }
        TileModel TileModel { get; }
        int TileViewRotationIndex { get; }

        /// <summary>
        /// Nullable, so a card can carry no spawn object.
        /// </summary>
        CardSpawnObject? CardSpawnObject { get; }
        List<EntityType> CardSpawnTargets { get; }
        string SpawnObjectCode { get; }
        int SpawnObjectCount { get; }       //нужно для раундов - сколько воинов спавньтся
        IUnitModel SpawnObjectUnitModel { get; }
        /// <summary>
        /// For a spawned camp, this ICampData supplies its unit data, prefab and attributes.
        /// </summary>
        ICampData SpawnObjectCampData { get; }
        IBuildingModel<string> SpawnObjectBuildingModel { get; }
        string BorealUnitCode { get; }
        ElementCode[] AdaptationElementCodes { get; }
        bool SpawnsCamp { get; }
        string ArtifactCode { get; }
        string RuneCode { get; }
        string[] Spells { get; }

        // hud flags
        bool IsFavourite { get; }
        bool IsStatic { get; }
        bool IsLoop { get; }
        bool IsGoldScale { get; }
        bool IsDeathGrow { get; }
        bool FreeMove { get; }
        bool IsGoldMultiplier { get; }
        bool ExhaustOnRedraw { get; }
        bool IsCurse { get; }
        bool Unplayable { get; }
        bool HasRoads { get; }
        bool HasNomadLand { get; }
        bool IsContract { get; }
        bool IsBorealShop { get; }
        bool HasHolidayPower { get; }
        bool HasCastles { get; }
        bool HasObstacles { get; }
        bool HasZoneInteraction { get; }
        bool IsHoliday { get; }

        string UniversalCardTag { get; }

        bool ExcludeFromEncyclopedia { get; }
    }
}
