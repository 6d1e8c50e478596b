/*
 * Builds one Village per mission spawn point, names each from a shuffled pool of localized names
 * for its element, and fixes the order in which villages become targetable. After creating the
 * villages, the constructor sorts them by descending distance from the map center, warns the
 * farthest one of danger and queues every village id in that order. Each UnlockNextVillage call
 * dequeues the head id, allows targeting of that village and warns the village that is now at the
 * head of the queue. RemoveVillage drops and disposes a village but leaves its id in the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Observers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using Orx.Core.LocalizationData;
using UnityEngine;

namespace Orx.Core.Domain.Services
{
    public class VillageService : BaseEntity, IVillageService
    {
        private readonly List<Village> _villages;
        /// <summary>
        /// Unused names per element. A queue is rebuilt with a freshly shuffled list only after it
        /// runs empty, so names of one element repeat only once all of them have been handed out.
        /// </summary>
        private readonly Dictionary<ElementCode, Queue<string>> _nextVillageNames = new Dictionary<ElementCode, Queue<string>>();
        /// <summary>
        /// Targeting order of village ids, farthest from the center first. It is filled once in the
        /// constructor and consumed only by UnlockNextVillage.
        /// </summary>
        private readonly Queue<Guid> _villageIdsToTarget = new Queue<Guid>();
        public List<Village> Villages => _villages;
        
        public VillageService(Mission mission, 
            IGameDataManager gameDataManager, 
            MissionStatisticService missionStatisticService,
            IDamageForwardService damageForwardService, 
            ChainHitService chainHitService,
            MissionMessenger missionMessenger,
            ObstacleObserver obstacleObserver,
            IAntiDecorationObserver antiDecorationObserver, 
            FogService fogService,
            ITargetObserver targetObserver,
            RevealObserver revealObserver,
            WaveService waveService, 
            ReserveLocationService reserveLocationService, 
            IPlayerDeckService playerDeckService,
            IMissionDataManager missionDataManager, 
            CampaignService campaignService,
            IPerkService perkService,
            SoilService soilService, 
            IQuestObserver questObserver,
            IDeathObserver deathObserver)
		{
			var villageSpawnPoints = mission.VillageSpawnPoints;
			UnityEngine.Debug.LogWarning("VillageService - CTOR");

			var count = villageSpawnPoints.Count;
			_villages = new List<Village>(count);

			for (var i = 0; i < count; i++)
			{
				var spawnPoint = villageSpawnPoints[i];
				var code = spawnPoint.Element;
				var villageModel = gameDataManager.Villages.GetItem(code);
				var villageTitle = GetVillageTitle(code);
				var village = new Village(villageModel, villageTitle, spawnPoint.Location, spawnPoint.QuestCode, spawnPoint.OrxSpawnPoint, 
					false, gameDataManager ,missionStatisticService, damageForwardService, chainHitService, missionMessenger,
					obstacleObserver, antiDecorationObserver, fogService, targetObserver, revealObserver, 
					waveService, reserveLocationService, playerDeckService, missionDataManager, campaignService, perkService, soilService, questObserver, deathObserver);
				_villages.Add(village);
				UnityEngine.Debug.LogWarning($"VillageService - CTOR: Village {code} created!");
			}

			var isFirstVillageToAllow = false;

			// OrderByDescending is a stable sort, so villages at equal distance keep their spawn
			// point order.
			var orderedVillages = _villages.OrderByDescending(x => Point.Distance(x.Location, Point.Center));
			
			foreach (var village in orderedVillages)
			{
				// Only the first and farthest village is warned here. The others are warned one at
				// a time by UnlockNextVillage as each reaches the head of the queue.
				if (!isFirstVillageToAllow)
				{
					village.NotifyOfDanger();
					isFirstVillageToAllow = true;
				}

				_villageIdsToTarget.Enqueue(village.Id);
			}
        }

		private string GetVillageTitle(ElementCode elementCode)
		{
			Queue<string> nextVillageNamesQueue;

			if (_nextVillageNames.TryGetValue(elementCode, out nextVillageNamesQueue))
			{
				// An existing queue that has run dry is replaced with a newly shuffled one, so
				// names can come round again.
				if (nextVillageNamesQueue.Count < 1)
				{
					nextVillageNamesQueue = GetNames(elementCode);
					_nextVillageNames[elementCode] = nextVillageNamesQueue;
				}
			}
			else
			{
				nextVillageNamesQueue = GetNames(elementCode);
				_nextVillageNames.Add(elementCode, nextVillageNamesQueue);
			}

			// If the translated text holds no non-empty entries, the queue is empty and Dequeue
			// throws InvalidOperationException.
			return nextVillageNamesQueue.Dequeue();
		}

		private static Queue<string> GetNames(ElementCode elementCode)
		{
			// An element missing from _villageNameTranslationCodes makes the indexer throw
			// KeyNotFoundException.
			var namesJoined = LocalizationDataManager.Translate(_villageNameTranslationCodes[elementCode]);
			// Names are comma separated, and RemoveEmptyEntries drops blanks from doubled or
			// trailing commas: "A,,B," gives A and B. Spaces around names are kept.
			var namesArr = namesJoined.Split(new []{","}, StringSplitOptions.RemoveEmptyEntries);
			var namesArrOrdered = namesArr.OrderByRandom(RandomHelper.TrueRnd);
			return new Queue<string>(namesArrOrdered);
		}

		private static readonly Dictionary<ElementCode, string> _villageNameTranslationCodes = new Dictionary<ElementCode, string>
		{
			{ElementCode.Fire, "FireVillageNames"},
			{ElementCode.Water, "WaterVillageNames"},
			{ElementCode.Wind, "WindVillageNames"},
			{ElementCode.Earth, "EarthVillageNames"},
			{ElementCode.Fury, "FuryVillageNames"},
			{ElementCode.Darkness, "DarknessVillageNames"},
			{ElementCode.Aether, "AetherVillageNames"},
			{ElementCode.Sacred, "SacredVillageNames"},
		};
		
		/// <summary>
		/// The village's id stays in _villageIdsToTarget. When it reaches the head,
		/// UnlockNextVillage finds no matching village and unlocks nothing on that call.
		/// </summary>
		public void RemoveVillage(Village village)
		{
			_villages.Remove(village);
			village.Dispose();
		}

        public void UnlockNextVillage()
        {
	        // Calls made after the queue is exhausted do nothing.
	        if (_villageIdsToTarget.Count > 0)
	        {
				var unlockedVillageId = _villageIdsToTarget.Dequeue();
				// Guid.Empty stands for no next village once the last id has been dequeued.
				var highlightedVillageId = _villageIdsToTarget.Count > 0 ? _villageIdsToTarget.Peek() : Guid.Empty;
		        var villageCount = _villages.Count;

		        for (var i = 0; i < villageCount; i++)
		        {
			        if (_villages[i].Id == unlockedVillageId)
			        {
				        _villages[i].AllowTargeting();
			        }

			        if (_villages[i].Id == highlightedVillageId)
			        {
				        _villages[i].NotifyOfDanger();
			        }
		        }
	        }
        }
    }
}
