/*
 * Builds one playable mission from the data model for a mission code. All random choices come from
 * one System.Random seeded with the mission seed, so the same seed and inputs give the same
 * layout. The private constructor draws, in order, the map, sub-biome, weather, boss walk
 * direction, village and vault spawn points, wave settings, start location and side buildings.
 * Inserting, removing or reordering a draw changes everything picked after it. Village and vault
 * placement share one pooled void-zone set, so each vault avoids the boss corner, every village
 * and earlier vaults. Corruption paid later is reported through the messenger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BossFinal;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using UnityEngine;
using UnityEngine.Pool;
using Random = System.Random;

namespace Orx.Core.Domain
{
    /// <summary>
    /// Built from game data plus campaign, artifact and story-progress inputs. Its lists are filled
    /// once in the constructor; later only CorruptionIncrement changes.
    /// </summary>
    public class Mission
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionMessenger _missionMessenger;
        /// <summary>
        /// Seeded once in the constructor and shared by every generation step, so the number and
        /// order of draws decides the result.
        /// </summary>
        private readonly Random _missionSeedRandom;
        private readonly MissionModel _model;
        /// <summary>
        /// Backing field for CorruptionIncrement; the spelling differs from the property name but
        /// both refer to the same value.
        /// </summary>
        private int _correctionIncrement;

        public string Code => _model.Code;
        public Weather Weather { get; }
        public int Seed { get; }
        public MapModel Map { get; }
        public MissionSubBiome SubBiome { get; }
        public OrxBossModel BossModel { get; }
        public Corner BossSpawnLocation { get; }
        public Direction BossWalkDirection { get; }
        public int CorruptionIncrement
        {
            get => _correctionIncrement;
            // Notifies the messenger only on a real change, so assigning the current value sends
            // no event.
            private set
            {
                if (_correctionIncrement != value)
                {
                    _correctionIncrement = value;
                    _missionMessenger.CorruptionIncrementUpdated();
                }
            }
        }
        public string StartLocationCode { get; }
        public List<VillageSpawnPoint> VillageSpawnPoints { get; }
        public List<VaultSpawnPoint> VaultSpawnPoints { get; }
        public List<SideBuildingSettingsModel> SideBuildings { get; }
        public MissionWaveSettings WaveSettings { get; }
        public List<WaveData> Waves { get; }
        public List<MissionDecoration> Decorations { get; }

        /// <summary>
        /// Set only when the boss code resolves to a boss model in game data.
        /// </summary>
        public bool HasBoss => BossModel != null;
        public int Experience => _model.Experience;
        public int? CrownsReward => _model.CrownsReward;
        public string[] PerkCodes { get; }
        public string OrxCommanderCode { get; }
        public int AvailableTilesRange { get; }
        public List<string> InitialSpells { get; }

        /// <summary>
        /// Campaign entry point: faction, sub-faction and forced next-mission weather come from the
        /// current campaign, and the date event from GlobalScope. After the main constructor runs,
        /// it logs the mission code, seed, boss code if any, and every campaign card as warnings.
        /// </summary>
        public Mission(string missionCode, int seed, string orxCommanderCode, string orxBossCode, ArtifactSettings artifactSettings,
            IGameDataManager gameDataManager, MissionMessenger missionMessenger, CampaignService campaignService,
            IStoryProgressService storyProgressService, CampaignMode campaignMode, int actCode)
            : this(missionCode, seed, campaignService.Campaign.FractionCode, campaignService.Campaign.SubFractionCode, artifactSettings, campaignService.Campaign.NextOneMissionWeather,
                orxCommanderCode, orxBossCode, campaignMode, GlobalScope.DateEvent, gameDataManager, missionMessenger, 
                storyProgressService, actCode)
        {
            Debug.LogWarning($"Mission - CTOR: {missionCode} with seed {seed}");
            if (HasBoss)
            {
                Debug.LogWarning($"Mission - CTOR: Mission has boss: {BossModel.Code}");
            }
            // All card lines go into one builder so they appear as a single log entry instead of
            // one entry per card.
            StringBuilder cardsCollection = new StringBuilder();
            cardsCollection.AppendLine("Mission - CTOR: Cards:");
            foreach (var card in campaignService.Campaign.Cards.Values)
            {
                cardsCollection.AppendLine(card.ToString());
            }
            Debug.LogWarning(cardsCollection);
        }

        /// <summary>
        /// Entry point without a campaign: no artifacts, no forced weather, default campaign mode,
        /// empty date event and no messenger.
        /// </summary>
        public Mission(string missionCode, int seed, string fractionCode, string subFractionCode, string orxCommanderCode, string orxBossCode,
            IGameDataManager gameDataManager, IStoryProgressService storyProgressService, int actCode)
            : this(missionCode, seed, fractionCode, subFractionCode, null, null,
                orxCommanderCode, orxBossCode, CampaignMode.Default, DateEvent.Empty, gameDataManager, null, storyProgressService, actCode)
        {
        }

        /// <summary>
        /// Order of steps matters twice: each random draw shifts the ones after it, and
        /// GenerateMissionWeather reads the SubBiome property, so SubBiome must be assigned first.
        /// </summary>
        private Mission(string missionCode, int seed, string fractionCode, string subFractionCode, ArtifactSettings artifactSettings, string nextOneMissionWeatherCode,
            string orxCommanderCode, string orxBossCode, CampaignMode campaignMode, DateEvent dateEvent,
            IGameDataManager gameDataManager, MissionMessenger missionMessenger, IStoryProgressService storyProgressService, int actCode)
        {
            _gameDataManager = gameDataManager;
            _missionMessenger = missionMessenger;
            _model = _gameDataManager.Missions.GetItem(missionCode);
            Seed = seed;
            PerkCodes = _model.PerkCodes;

            _missionSeedRandom = new Random(seed);

            // Picks one map code uniformly from the mission's map list; Next(0, n) and Next(n)
            // give the same range.
            var mapCode = _model.Maps[_missionSeedRandom.Next(0, _model.Maps.Length)];
            var mapModel = Map = gameDataManager.Maps.GetItem(mapCode);
            var missionSubBiome = _model.SubBiomes[_missionSeedRandom.Next(_model.SubBiomes.Length)];
            var subBiomeModel = _gameDataManager.SubBiomes.GetItem(missionSubBiome.SubBiomeCode);
            // The sub-biome object receives the shared random, so any draws it makes come before
            // the weather draw.
            var subBiome = SubBiome = new MissionSubBiome(subBiomeModel, missionSubBiome, _missionSeedRandom, gameDataManager);
            var missionWeather = GenerateMissionWeather(artifactSettings, nextOneMissionWeatherCode, gameDataManager, actCode);
            Weather = missionWeather;
            OrxCommanderCode = orxCommanderCode;

            // An unknown or missing boss code leaves the boss fields at their defaults and skips
            // the direction draw.
            if (gameDataManager.OrxBosses.TryGetItem(orxBossCode, out var orxBossModel))
            {
                BossModel = orxBossModel;
                BossSpawnLocation = new Corner(_model.BossSpawnCornerX, _model.BossSpawnCornerY);
                // This draw happens only for boss missions, so whether a boss exists shifts every
                // later random choice for the same seed.
                BossWalkDirection = BossFinalUnit.AvailableDirections[_missionSeedRandom.Next(0, BossFinalUnit.AvailableDirections.Length)];
            }

            // The mission's wave count is used as the number of villages to place.
            var villageCount = _model.WaveCount;
            HashSet<Point> voidZone;
            // The pooled set is returned to the pool when the using block ends, so it is only
            // filled and read inside the block.
            using (CollectionPool<HashSet<Point>, Point>.Get(out voidZone))
            {
                if (BossSpawnLocation != null)
                {
                    // Cells around the boss corner are blocked first so no village or vault lands
                    // there.
                    voidZone.UnionWith(BossSpawnLocation.GetConnectedLocationHashSet());
                }
                VillageSpawnPoints = GenerateVillageSpawnPoints(_missionSeedRandom, missionWeather, subBiome, mapModel,
                    villageCount, storyProgressService, voidZone);
                // Runs after the villages so vault placement sees the circles each village added
                // to the void zone.
                VaultSpawnPoints = GenerateVaultSpawnPoints(_missionSeedRandom, gameDataManager, artifactSettings, voidZone);
            }

            int waveIndex = _model.WaveStartIndex;
            // An artifact can raise the starting wave index by a set amount, e.g. a start index of
            // 2 with an increase of 3 generates waves from index 5.
            if (artifactSettings?.IncreaseWaveIndex != null)
            {
                waveIndex += artifactSettings.IncreaseWaveIndex.IncreaseIndexAmount;
            }
            var waveSettings = new MissionWaveSettings(_missionSeedRandom, _model, VillageSpawnPoints, gameDataManager);
            WaveSettings = waveSettings;
            Waves = MissionHelper.GenerateInitialWaves(waveSettings, waveIndex);
            // The backing field already starts at 0, so this assignment sends no messenger event.
            CorruptionIncrement = 0;
            StartLocationCode = GetStartLocationCode(_model, subFractionCode, artifactSettings, _missionSeedRandom, _gameDataManager);
            SideBuildings = GenerateSideBuildings(_missionSeedRandom, gameDataManager, artifactSettings);
            Decorations = GetMissionDecorations(gameDataManager, subBiomeModel, dateEvent, campaignMode);
            // The Slav faction gets its own tile range constant; every other faction code gets the
            // default one.
            AvailableTilesRange = fractionCode == Constants.Factions.Slav ? Constants.SlavAvailableTilesRange : Constants.DefaultAvailableTilesRange;
            // Null when there are no artifact settings.
            InitialSpells = artifactSettings?.MissionArtifactSpellCodes;
        }

        /// <summary>
        /// Weather priority: an active Tempest in a Jar forces "Clear", then a non-empty forced
        /// next-mission code, then a random sub-biome weather that is not restricted in the current
        /// act. If none of these yields a code, "Clear" is used.
        /// </summary>
        private Weather GenerateMissionWeather(ArtifactSettings artifactSettings, string nextOneMissionWeatherCode, IGameDataManager gameDataManager, int currentAct)
        {
            string missionWeatherCode = null;
            var subBiomeWeatherCodes = SubBiome.WeatherCodes;
            if (artifactSettings != null && artifactSettings.TempestInAJarIsActive)
            {
                missionWeatherCode = "Clear";
            }
            else if (!string.IsNullOrEmpty(nextOneMissionWeatherCode))
            {
                missionWeatherCode = nextOneMissionWeatherCode;
            }
            else if (subBiomeWeatherCodes != null)
            {
                var weatherCodesDisabledByAct = GetWeatherCodesDisabledByAct(gameDataManager, currentAct);
                missionWeatherCode = RandomHelper.GetEntities(_missionSeedRandom, subBiomeWeatherCodes, 1, weatherCodesDisabledByAct).FirstOrDefault();
            }
            var weatherModel = gameDataManager.Weathers.GetItem(missionWeatherCode ?? "Clear");
            var missionWeather = new Weather(weatherModel);
            return missionWeather;
        }

        /// <summary>
        /// Returns a lazy query of codes for weathers whose restricted-acts list contains the given
        /// act; weathers with no list are never excluded.
        /// </summary>
        private IEnumerable<string> GetWeatherCodesDisabledByAct(IGameDataManager gameDataManager, int currentAct)
        {
            return gameDataManager.Weathers.Values.Where(x => x.RestrictedActs != null && x.RestrictedActs.Contains(currentAct)).Select(x=>x.Code);
        }

        /// <summary>
        /// Places villages at seeded positions and gives each one an orx spawn point, an element, a
        /// clan, an optional support clan and a vault quest. Quests, elements and clan lists are
        /// each shuffled and used in turn; when a list runs out it is reshuffled and restarted. For
        /// example, with two quests and five villages the quests are reshuffled before the third
        /// and fifth village.
        /// </summary>
        private List<VillageSpawnPoint> GenerateVillageSpawnPoints(Random rnd, Weather weather, MissionSubBiome subBiome, MapModel map,
            int villageCount, IStoryProgressService storyProgressService, HashSet<Point> voidZone)
        {
            // The distance range is clamped to the map: with a shortest side of 20, a max of 25
            // becomes 20, and a min of 22 then also becomes 20.
            var mapSize = map.GetShortestSideLength();
            var maxDistance = map.VillageSpawnLocationsMaxDistance;
            if (maxDistance > mapSize)
            {
                maxDistance = mapSize;
            }
            var minDistance = map.VillageSpawnLocationsMinDistance;
            if (minDistance > maxDistance)
            {
                minDistance = maxDistance;
            }

            // May return fewer points than villageCount when a circle has no free cell, so the
            // loop below uses the returned length.
            var spawnLocations = GetRandomizedDistinctDistances(villageCount, minDistance, maxDistance,
                rnd, voidZone, _gameDataManager);
            var spawnLocationsCount = spawnLocations.Length;
            var villageSpawnPoints = new List<VillageSpawnPoint>(spawnLocationsCount);
            var vaultQuestsCount = _model.VaultQuests.Length;
            var vaultQuests = _model.VaultQuests.OrderByRandom(rnd).ToArray();
            var vaultQuestIndex = 0;

            var availableVillageElements = FillAvailableVillageElements(weather, subBiome);
            var availableVillageElementsCount = availableVillageElements.Length;
            var availableVillageElementsRandom = availableVillageElements.OrderByRandom(rnd).ToArray();
            var availableVillageElementsIndex = 0;
            
            var orxClanCollectionCodes = GetOrxClanCollectionCodes(rnd, _model.OrxClanCount, _model.OrxClanCollections, _gameDataManager, storyProgressService);
            int orxClanCollectionCodesCount = orxClanCollectionCodes.Length;
            var orxClanCollectionCodesRandom= orxClanCollectionCodes.OrderByRandom(rnd).ToArray();
            int orxClanCollectionCodesIndex= 0;
            // Support clans are optional: a null result leaves the count at 0 and the support clan
            // of every village null.
            var orxClanCodes = GetOrxClanCollectionCodes(rnd, _model.SupportOrxClanCount, _model.SupportOrxClanCollections, _gameDataManager, storyProgressService);
            int orxClanCodesCount= orxClanCodes!=null? orxClanCodes.Length:0;
            var orxClanCodesRandom = orxClanCodes!=null? orxClanCodes.OrderByRandom(rnd).ToArray():null;
            int orxClanCodesIndex= 0;
            
            for (int i = 0; i < spawnLocationsCount; i++)
            {
                if (vaultQuestIndex >= vaultQuestsCount) { vaultQuestIndex = 0; vaultQuests = _model.VaultQuests.OrderByRandom(rnd).ToArray(); }
                if (availableVillageElementsIndex >= availableVillageElementsCount) { availableVillageElementsIndex = 0; availableVillageElementsRandom = availableVillageElements.OrderByRandom(rnd).ToArray(); }
                if (orxClanCollectionCodesIndex >= orxClanCollectionCodesCount) { orxClanCollectionCodesIndex = 0; orxClanCollectionCodesRandom = orxClanCollectionCodes.OrderByRandom(rnd).ToArray(); }
                // The count check skips reshuffling when there are no support clans, so the null
                // support array is never indexed.
                if (orxClanCodesCount > 0 && orxClanCodesIndex >= orxClanCodesCount) { orxClanCodesIndex = 0; orxClanCodesRandom = orxClanCodes!=null? orxClanCodes.OrderByRandom(rnd).ToArray():null; }

                var villageLocation = spawnLocations[i];
                // The orx spawn point is derived from the village position only, with no random
                // draw.
                var orxSpawnLocation = GetOrxSpawnLocationByVillage(villageLocation);
                var orxClanCode = orxClanCollectionCodesRandom[orxClanCollectionCodesIndex];
                string orxSupportClanCode = orxClanCodesRandom != null ? orxClanCodesRandom[orxClanCodesIndex] : null;
                var orxSpawnPoint = new OrxSpawnPoint(orxSpawnLocation, orxClanCode, orxSupportClanCode, _gameDataManager);
                var villageElement = availableVillageElementsRandom[availableVillageElementsIndex];
                var villageSpawnPoint = new VillageSpawnPoint(villageLocation, villageElement, _gameDataManager, orxSpawnPoint, vaultQuests[vaultQuestIndex]);
                villageSpawnPoints.Add(villageSpawnPoint);
                
                vaultQuestIndex++;
                availableVillageElementsIndex++;
                orxClanCollectionCodesIndex++;
                // All four indices advance together, one step per village, independent of each
                // other's list lengths.
                orxClanCodesIndex++;
            }

            return villageSpawnPoints;
        }

        /// <summary>
        /// Treats the village point as a vector from the origin and rescales it to length 17 in the
        /// same direction. For example (3, 4) normalizes to (0.6, 0.8) and scales to (10.2, 13.6)
        /// before conversion back to a Point.
        /// </summary>
        private Point GetOrxSpawnLocationByVillage(Point location)
        {
            var direction = new Vector2(location.X, location.Y);
            direction.Normalize();
            var result = direction * 17f;
            return result.ToPoint();
        }

        /// <summary>
        /// Returns null when no clans are wanted or none are configured. Otherwise it asks for at
        /// most as many clans as there are collections, skipping collections whose clan is locked
        /// in story progress. If that yields nothing, one code is drawn from the default clan codes
        /// in settings.
        /// </summary>
        private string[] GetOrxClanCollectionCodes(Random missionRnd, int orxClanCount,
            Dictionary<string, int> orxClanCollections, IGameDataManager gameDataManager, 
            IStoryProgressService storyProgressService)
        {
            if (orxClanCount == 0 || orxClanCollections == null || orxClanCollections.Count == 0)
            {
                return null;
            }
            
            var targetClanCount = orxClanCount;
            var orxClanCollectionsCount = orxClanCollections.Count;
            // The request is capped at the collection count, e.g. 5 clans wanted with 3
            // collections becomes 3.
            if (targetClanCount > orxClanCollectionsCount)
            {
                targetClanCount = orxClanCollectionsCount;
            }
            
            var lockedOrxClanCollectionCodes = GetLockedOrxClanCollectionCodes(gameDataManager, storyProgressService);
            var result = RandomHelper.GetEntities(missionRnd, orxClanCollections, targetClanCount, lockedOrxClanCollectionCodes);
            if (result.IsNullOrEmpty())
            {
                var defaultClanColectionCode = gameDataManager.Settings.DefaultOrxClanCodes[missionRnd.Next(gameDataManager.Settings.DefaultOrxClanCodes.Length)];
                result = new[] { defaultClanColectionCode };
            }
            return result;
        }

        /// <summary>
        /// Lazy query of collection codes whose clan is in the story-progress locked set; evaluated
        /// when the random helper enumerates it.
        /// </summary>
        private IEnumerable<string> GetLockedOrxClanCollectionCodes(IGameDataManager gameDataManager, IStoryProgressService storyProgressService)
        {
            return gameDataManager.OrxClanCollections.Values
                .Where(x => storyProgressService.LockedOrxClans.Contains(x.OrxClanCode))
                .Select(x => x.Code);
        }

        /// <summary>
        /// Merges the weather's element keys with the sub-biome's elements, so duplicates collapse.
        /// Fire is used if both are empty, so the result is never empty. The array is copied out
        /// before the pooled set goes back to the pool.
        /// </summary>
        private static ElementCode[] FillAvailableVillageElements(Weather weather, MissionSubBiome subBiome)
        {
            HashSet<ElementCode> availableVillageElements;
            using (CollectionPool<HashSet<ElementCode>, ElementCode>.Get(out availableVillageElements))
            {
                if (weather.Elements != null)
                {
                    availableVillageElements.UnionWith(weather.Elements.Keys);
                }
                if (subBiome.Elements != null)
                {
                    availableVillageElements.UnionWith(subBiome.Elements);
                }
                if (availableVillageElements.Count == 0)
                {
                    availableVillageElements.Add(ElementCode.Fire);
                }
                return availableVillageElements.ToArray();
            }
        }

        /// <summary>
        /// Builds candidate distances from minDistance up to maxDistance - 1. If that gives fewer
        /// than villageCount, it pads with maxDistance, shuffles and takes villageCount. For
        /// example min 8, max 12, 6 villages gives 8, 9, 10, 11, 12, 12. When min equals max the
        /// range is empty and every village uses maxDistance.
        /// </summary>
        private static Point[] GetRandomizedDistinctDistances(int villageCount, int minDistance, int maxDistance, 
            Random rnd, HashSet<Point> voidZone, IGameDataManager gameDataManager)
        {
            int[] randomDistances;
            List<int> listOfDistances;
            using (CollectionPool<List<int>, int>.Get(out listOfDistances))
            {
                for (var i = minDistance; i < maxDistance; i++)
                {
                    listOfDistances.Add(i);
                }
                var listLength = listOfDistances.Count;
                for (var i = listLength; i < villageCount; i++)
                    listOfDistances.Add(maxDistance);
                randomDistances = listOfDistances.OrderByRandom(rnd).Take(villageCount).ToArray();
            }

            // One is added to the configured void range before building blocked circles; the vault
            // generator uses the same value.
            var vaultVoidRange = gameDataManager.Settings.VaultVoidRange + 1;
            HashSet<Point> result;
            using (CollectionPool<HashSet<Point>, Point>.Get(out result))
            {
                for (var i = 0; i < villageCount; i++)
                {
                    List<Point> locations;
                    using (CollectionPool<List<Point>, Point>.Get(out locations))
                    {
                        // Only points on the circle that are not already in the void zone are
                        // collected.
                        PointExtensions.GetPointsOnCircle(Point.Center, randomDistances[i], locations, voidZone);
                        // A distance whose circle is fully blocked places no village, so the
                        // result can hold fewer than villageCount points.
                        if (locations.Count > 0)
                        {
                            var location = locations.OrderByRandom(rnd).First();
                            result.Add(location);
                            // Blocking a circle around each new village keeps later villages, and
                            // the vaults placed afterwards, away from it.
                            voidZone.UnionWith(location.GetCircleRange(vaultVoidRange));
                        }
                    }
                }
                // Copied to an array before the pooled set is returned.
                return result.ToArray();
            }
        }

        /// <summary>
        /// Adds the price to the running total; a non-zero price changes the value and so triggers
        /// the messenger notification.
        /// </summary>
        public void PayCorruption(int corruptionPrice)
        {
            CorruptionIncrement += corruptionPrice;
        }

        /// <summary>
        /// A start location fixed on the mission model wins and uses no random draw. Otherwise one
        /// is drawn from the sub-faction's upgraded list when the Toy Castle artifact is active, or
        /// from its default list.
        /// </summary>
        private static string GetStartLocationCode(MissionModel missionModel, string subFractionCode,
            ArtifactSettings artifactSettings, Random rnd, IGameDataManager gameDataManager)
        {
            if (!string.IsNullOrEmpty(missionModel.StartLocationCode))
            {
                return missionModel.StartLocationCode;
            }

            var subFractionModel = gameDataManager.SubFractions.GetItem(subFractionCode);
            if (artifactSettings != null && artifactSettings.ToyCastleIsActive)
            {
                return subFractionModel.UpgradedStartLocationCodes[rnd.Next(subFractionModel.UpgradedStartLocationCodes.Length)];
            }

            return subFractionModel.DefaultStartLocationCodes[rnd.Next(subFractionModel.DefaultStartLocationCodes.Length)];
        }

        /// <summary>
        /// Picks one vault collection at random and appends any MagicMancer and TileMancer vault
        /// settings from artifacts. It then places vaults ring by ring, once for each distinct
        /// distance. Each ring's candidates are the free points on that circle. Every placed vault
        /// removes its void circle from the ring's candidates and adds it to the shared void zone,
        /// so later rings also avoid it.
        /// </summary>
        private List<VaultSpawnPoint> GenerateVaultSpawnPoints(Random missionSeededRnd, IGameDataManager gameDataManager, ArtifactSettings artifactSettings, HashSet<Point> voidZone)
        {
            // Quests are shuffled once here and reused in a cycle below without reshuffling,
            // unlike the village assignment.
            var vaultQuests= _model.VaultQuests.OrderByRandom(missionSeededRnd).ToArray();
            var vaultQuestCount = _model.VaultQuests.Length;
            var vaultCollectionsCount = _model.VaultCollections.Length;
            var vaultCollections = _model.VaultCollections.Select(x => _gameDataManager.VaultCollections.GetItem(x)).ToArray();
            var vaultCollection = vaultCollections[missionSeededRnd.Next(vaultCollectionsCount)];
            var vaultSettingsCollection = new List<VaultSettingsModel>(vaultCollection.Vaults);
            
            if (artifactSettings != null)
            {
                if (artifactSettings.MagicMancer != null)
                {
                    vaultSettingsCollection.Add(artifactSettings.MagicMancer.GetVaultSettingsModel());
                }

                if (artifactSettings.TileMancer != null)
                {
                    vaultSettingsCollection.Add(artifactSettings.TileMancer.GetVaultSettingsModel());
                }
            }

            var result = new List<VaultSpawnPoint>();
            var vaultQuestIndex = 0;
            var vaultVoidRange = gameDataManager.Settings.VaultVoidRange + 1;
            foreach (var distanceFilter in vaultSettingsCollection.Select(x => x.Distance).Distinct())
            {
                // All settings sharing this distance draw from the same ring of candidates.
                var settings = vaultSettingsCollection.Where(x => x.Distance == distanceFilter);
                HashSet<Point> locations;
                using (CollectionPool<List<Point>, Point>.Get(out var locationsList))
                {
                    PointExtensions.GetPointsOnCircle(Point.Center, distanceFilter, locationsList, voidZone);
                    locations = new HashSet<Point>(locationsList.OrderByRandom(missionSeededRnd));
                }
                locations.ExceptWith(voidZone); //just in case...
                foreach (var setting in settings)
                {
                    for (int i = 0; i < setting.Count; i++)
                    {
                        // Wraps the quest index so quests repeat in the same shuffled order once
                        // all have been used.
                        if (vaultQuestIndex >= vaultQuestCount)
                        {
                            vaultQuestIndex = 0;
                        }

                        // When the ring is full, the remaining count of this setting is skipped;
                        // later settings at the same distance also find it empty.
                        if (locations.Count < 1)
                        {
                            break;
                        }

                        var vaultCode = setting.VaultCodes[missionSeededRnd.Next(setting.VaultCodes.Length)];
                        // Takes the first remaining candidate of the set built from the shuffled
                        // list.
                        var location = locations.First();
                        result.Add(new VaultSpawnPoint(vaultCode, vaultQuests[vaultQuestIndex], location, setting, gameDataManager));
                        var circle = location.GetCircleRange(vaultVoidRange);
                        locations.ExceptWith(circle);
                        voidZone.UnionWith(circle);
                        vaultQuestIndex++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Adds every building of one randomly chosen side-building collection, if the mission
        /// lists any, then every building of the New Year Trees artifact's collection if that
        /// artifact is set. The random draw happens only when the mission has collections.
        /// </summary>
        private List<SideBuildingSettingsModel> GenerateSideBuildings(Random missionSeedRandom, IGameDataManager gameDataManager, ArtifactSettings artifactSettings)
        {
            var result = new List<SideBuildingSettingsModel>();
            if (_model.SideBuildingCollections != null)
            {
                var buildingCollectionsCount = _model.SideBuildingCollections.Length;
                var buildingCollectionCode = _model.SideBuildingCollections[missionSeedRandom.Next(0, buildingCollectionsCount)];
                var commonSideBuildingCollection = gameDataManager.SideBuildingCollections.GetItem(buildingCollectionCode);

                foreach (var sideBuilding in commonSideBuildingCollection.SideBuildings)
                {
                    result.Add(sideBuilding);
                }
            }
            if (artifactSettings?.NewYearTrees != null)
            {
                var specialSideBuildingCollection = gameDataManager.SideBuildingCollections.GetItem(artifactSettings.NewYearTrees.SideBuildingCollectionCode);
                foreach (var sideBuilding in specialSideBuildingCollection.SideBuildings)
                {
                    result.Add(sideBuilding);
                }
            }
            return result;
        }

        /// <summary>
        /// Adds up to three decorations in order: date event, campaign mode, then sub-biome. No
        /// random draw is made.
        /// </summary>
        private static List<MissionDecoration> GetMissionDecorations(IGameDataManager gameDataManager,
            SubBiomeModel subBiomeModel, DateEvent dateEvent, CampaignMode campaignMode)
        {
            var result = new List<MissionDecoration>();
            int? biomeMissionDecorationAppearPercent = null;
            //date event decoration
            if (dateEvent != DateEvent.Empty)
            {
                var dateEventDecorationCollectionCode = dateEvent.GetDecorationCollectionCode();
                var dateEventDecoration = CreateMissionDecoration(gameDataManager, dateEventDecorationCollectionCode);
                // The date event's appear percent is kept so the campaign-mode decoration can be
                // scaled from it.
                biomeMissionDecorationAppearPercent = dateEventDecoration.AppearPercent;
                result.Add(dateEventDecoration);
            }
            //game mode decoration
            if (campaignMode != CampaignMode.Default)
            {
                var campaignModeDecorationCollectionCode = campaignMode.GetDecorationCollectionCode();
                int? customAppearPercent = null;
                if (biomeMissionDecorationAppearPercent != null)
                {
                    // Halves the date event percent but keeps at least 1, e.g. 30 becomes 15 and 1
                    // becomes 1.
                    customAppearPercent = Math.Max(1, biomeMissionDecorationAppearPercent.Value / 2);
                }
                var campaignModeDecoration =
                    CreateMissionDecoration(gameDataManager, campaignModeDecorationCollectionCode, customAppearPercent: customAppearPercent);
                result.Add(campaignModeDecoration);
            }
            if (!string.IsNullOrEmpty(subBiomeModel.DecorationCollectionCode))
            {
                // Only this decoration is flagged as a biome decoration.
                var subBiomeMissionDecoration = CreateMissionDecoration(gameDataManager, subBiomeModel.DecorationCollectionCode, true);
                result.Add(subBiomeMissionDecoration);
            }
            return result;
        }

        /// <summary>
        /// A custom appear percent, when given, overrides the one from the decoration collection.
        /// </summary>
        private static MissionDecoration CreateMissionDecoration(IGameDataManager gameDataManager,
            string decorationCollectionCode, bool isBiomeDecoration = false, int? customAppearPercent = null)
        {
            var decorationCollectionModel = gameDataManager.DecorationCollections.GetItem(decorationCollectionCode);
            var appearPercent = customAppearPercent ?? decorationCollectionModel.AppearPercent;
            return new MissionDecoration(decorationCollectionModel.Images, appearPercent, isBiomeDecoration);
        }
    }
}
