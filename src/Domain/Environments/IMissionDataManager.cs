/*
 * Declares the store for a mission's live data. Tiles, borders and locations are keyed by point;
 * buildings, castles, roads and camps are keyed by Guid. It also holds Orx units and their
 * commander, card piles as Guid lists, influence zones, trading posts and caches. Members with
 * setters let whole collections be replaced.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Repositories;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine;

namespace Orx.Core.Domain.Environments
{
    public interface IMissionDataManager
    {
        Mission Mission { get; }
        Dictionary<Point, Tile> Tiles { get; }
        Dictionary<Border, GroundType> Borders { get; }
        /// <summary>
        /// AvailableLocations is a HashSet, so each point appears in it at most once.
        /// </summary>
        Dictionary<Point, ReservedLocation> ReservedLocations { get; }
        HashSet<Point> AvailableLocations { get; }

        MissionWorld World { get; set; }
        Dictionary<Point, Vault> Vaults { get; set; }
        Dictionary<Guid, CastlePart> CastleParts { get; }
        Dictionary<Guid, Building> Buildings { get; }
        Dictionary<Guid, BuildingCastle> BuildingCastles { get; }
        IBuildingsRepository BuildingsRepository { get; }
        HashSet<Point> NeutralSideBuildingLocations { get; set; }
        Dictionary<Guid, Road> Roads { get; }
        RoadPartsRepository RoadParts { get; }

        /// <summary>
        /// Camps are keyed by Guid, like buildings and roads, while Orx units and OrxCommander can
        /// be replaced through setters.
        /// </summary>
        Dictionary<Guid, IWarriorCamp> Camps { get; }
        Dictionary<Guid, IOrxUnit> Orx { get; set; }
        IOrxUnit OrxCommander { get; set; }

        List<IUnit> CaravanUnits { get; }

        /// <summary>
        /// Represents cards that have been played in the current mission
        /// </summary>
        Dictionary<Guid, CampaignCard> CurrentCampaignCards { get; }

        /// <summary>
        /// Represents cards that have been played in the mission from the campaign
        /// </summary>
        Dictionary<Guid, MissionCard> MissionCards { get; }

        /// <summary>
        /// The card piles are Guid lists, so they keep order and can hold repeats; only DeckCards
        /// can be replaced wholesale.
        /// </summary>
        List<Guid> DeckCards { get; set; }
        List<Guid> DiscardedCards { get; }
        List<Guid> HandCards { get; }

        /// <summary>
        /// Orx cards keep their own Guid-keyed card dictionary and hand, and both can be replaced.
        /// </summary>
        Dictionary<Guid, MissionCard> OrxMissionCards { get; set; }
        List<Guid> OrxHandCards { get; set; }

        List<ITradingPost> TradingPosts { get; }

        InfluenceZoneRepository InfluenceZones { get; }
        HashSet<Point> InfluenceLocations { get; }

        LocationsIsSuitableCache LocationsIsSuitableCache { get; }
        ArtifactSettings MissionArtifactSettings { get; }
        TileBuildingModel MainFactionBuildingTileBuildingModel { get; }
        ICooldownProvider WoodenToysCooldownProvider { get; set; }
    }
}
