/*
 * Holds the mutable state of one mission: tiles, borders, buildings, castle parts, roads, camps,
 * cards, trading posts and influence data. The constructor fills only the mission, the artifact
 * settings, the influence repository, the suitability cache and the main faction building model.
 * Collections declared with an initializer start empty. The settable properties without one, such
 * as Vaults, Orx, DeckCards and NeutralSideBuildingLocations, stay null until other code assigns
 * them.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Repositories;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Environments
{
    public class MissionDataManager : IMissionDataManager
    {
        public Mission Mission { get; }
        public MissionWorld World { get; set; }
        public Dictionary<Point, Vault> Vaults { get; set; }
        /// <summary>
        /// Has no dictionary of its own; it reads the repository's Buildings each time it is
        /// accessed.
        /// </summary>
        public Dictionary<Guid, Building> Buildings => BuildingsRepository.Buildings;

        public Dictionary<Point, Tile> Tiles { get; } = new Dictionary<Point, Tile>();
        public Dictionary<Border, GroundType> Borders { get; } = new Dictionary<Border, GroundType>();
        public Dictionary<Point, ReservedLocation> ReservedLocations { get; } = new Dictionary<Point, ReservedLocation>();
        public HashSet<Point> AvailableLocations { get; } = new HashSet<Point>();
        public HashSet<Point> NeutralSideBuildingLocations { get; set; }

        public Dictionary<Guid, CastlePart> CastleParts { get; } = new Dictionary<Guid, CastlePart>();
        public Dictionary<Guid, BuildingCastle> BuildingCastles { get; } = new Dictionary<Guid, BuildingCastle>();

        public IBuildingsRepository BuildingsRepository { get; } = new BuildingsRepository();

        /// <summary>
        /// Orx, OrxSquads, OrxMissionCards and OrxHandCards have no initializer, so they are null
        /// until assigned.
        /// </summary>
        public Dictionary<Guid, IOrxUnit> Orx { get; set; }
        public HashSet<IUnitSquad> OrxSquads { get; set; }
        public IOrxUnit OrxCommander { get; set; }

        public Dictionary<Guid, Road> Roads { get; } = new Dictionary<Guid, Road>();
        public RoadPartsRepository RoadParts { get; } = new RoadPartsRepository();

        public Dictionary<Guid, IWarriorCamp> Camps { get; } = new Dictionary<Guid, IWarriorCamp>();

        public List<IUnit> CaravanUnits { get; set; } = new List<IUnit>();
        
        /// <summary>
        /// CurrentCampaignCards, MissionCards and DiscardedCards are presized with
        /// ListCapacity.CardsCapacity; HandCards uses the default capacity.
        /// </summary>
        public Dictionary<Guid, CampaignCard> CurrentCampaignCards { get; } = new Dictionary<Guid, CampaignCard>(ListCapacity.CardsCapacity);
        public List<Guid> DeckCards { get; set; }
        public Dictionary<Guid, MissionCard> OrxMissionCards { get; set; }
        public Dictionary<Guid, MissionCard> MissionCards { get; } = new Dictionary<Guid, MissionCard>(ListCapacity.CardsCapacity);
        public List<Guid> OrxHandCards { get; set; }
        public List<Guid> DiscardedCards { get; } = new List<Guid>(ListCapacity.CardsCapacity);
        public List<Guid> HandCards { get; } = new List<Guid>();
        public List<ITradingPost> TradingPosts { get; } = new List<ITradingPost>();

        public HashSet<Point> InfluenceLocations { get; } = new HashSet<Point>();
        public InfluenceZoneRepository InfluenceZones { get; }
        public LocationsIsSuitableCache LocationsIsSuitableCache { get; }

        public ArtifactSettings MissionArtifactSettings { get; }

        public TileBuildingModel MainFactionBuildingTileBuildingModel { get; }

        public ICooldownProvider WoodenToysCooldownProvider { get; set; }

        public MissionDataManager(Mission mission, ArtifactService artifactService, Campaign campaign, IGameDataManager gameDataManager)
        {
            MissionArtifactSettings = artifactService.MissionArtifactSettings;
            Mission = mission;
            // Receives this before the constructor has finished. At this point the
            // inline-initialized collections, Mission and MissionArtifactSettings are set, but
            // LocationsIsSuitableCache and MainFactionBuildingTileBuildingModel are still null.
            InfluenceZones = new InfluenceZoneRepository(this);
            LocationsIsSuitableCache = new LocationsIsSuitableCache();
            var factionBuildingCode = campaign.FactionStandaloneMainBuildingCode;
            // Looks up the campaign's standalone main building in the game data.
            var factionBuildingModel = gameDataManager.Buildings.GetItem(factionBuildingCode);
            // Takes the first prefab of that building as its prefab, so the model needs at least
            // one entry in BuildingPrefabs.
            MainFactionBuildingTileBuildingModel = new TileBuildingModel()
            {
                BuildingCode = factionBuildingCode,
                BuildingPrefabCode = factionBuildingModel.BuildingPrefabs[0].Code
            };
        }
    }
}
