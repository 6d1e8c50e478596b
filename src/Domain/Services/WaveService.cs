/*
 * Schedules a mission's enemy waves on a game clock. Mission waves are sorted by spawn time into a
 * queue. The caller advances the clock with AddTime and hands waves to SpawnWave, which spawns
 * them and records them in SpawnedWaves. Items and percentage bonuses scale upcoming waves,
 * villages add extra wave parts, and AddWaves or a boss model extend the queue.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Services
{
	public class WaveService : BaseEntity, IOnMissionItemAddedConsumer
	{
		private const string NextWaveMultiplierStatusCode = "status_next_wave_multiplier";
		
		private readonly MissionMessenger _missionMessenger;
		private readonly IGameDataManager _gameDataManager;
		private readonly ItemService _itemService;
		private readonly StatusObserver _statusObserver;
		private readonly Mission _mission;
		
		public float WaveSpawnTimeFromStartSec { get; private set; }
		public float NextWaveCountMultiplierToAdd { get; private set; }

		public Common.Point[] WavePartSpawnLocations { get; }
		
		private readonly List<Village> _orxVillages = new List<Village>();

		public readonly Queue<Wave> WavesToSpawn = new Queue<Wave>();
		public readonly List<Wave> SpawnedWaves = new List<Wave>();

		public WaveService(
			Mission mission,
			MissionMessenger missionMessenger,
			IGameDataManager gameDataManager,
			ItemService itemService,
			StatusObserver statusObserver)
		{
			_missionMessenger = missionMessenger;
			_gameDataManager = gameDataManager;
			_itemService = itemService;
			_mission = mission;
			_statusObserver = statusObserver;
			
			var orderedWaveData = _mission.Waves.OrderBy(x => x.SpawnTimeFromStartSec).ToArray();
			for (var i = 0; i < orderedWaveData.Length; i++)
			{
				var wave = orderedWaveData[i];
				// After sorting, only the latest wave is flagged as the boss wave.
				var isBossWave = i == orderedWaveData.Length - 1;
				
				var waveModel = new Wave(
					wave,
					isBossWave,
					_missionMessenger,
					_itemService);
				
				WavesToSpawn.Enqueue(waveModel);
			}

			// Set all WavePartsSpawnLocations
			WavePartSpawnLocations = WavesToSpawn
				.SelectMany(x => x.Parts)
				.Select(x => x.Location)
				.Distinct()
				.ToArray();
		}

		public void Start()
		{
			_missionMessenger.Register(this);
		}

		public void AddTime(float gameDeltaTime)
		{
			WaveSpawnTimeFromStartSec += gameDeltaTime;
		}

		public void SpeedUpNextWave()
		{
			if (WavesToSpawn.Count > 0)
			{
				// Moves the clock to the next wave's spawn time, so that wave is due at once.
				WaveSpawnTimeFromStartSec = WavesToSpawn.Peek().SpawnTimeFromStartSec;
			}
		}

		public bool AllSpawned()
		{
			return WavesToSpawn.Count == 0;
		}

		public float? GetTimeToSpawnNearWave()
		{
			if (WavesToSpawn.Count == 0)
			{
				return null;
			}

			// Example: next wave at 120 s with the clock at 90 s gives 30. The result turns
			// negative once the clock passes a wave that is still queued.
			return WavesToSpawn.Peek().SpawnTimeFromStartSec - WaveSpawnTimeFromStartSec;
		}
		
		public List<WavePart> GetNearWaveParts()
		{
			if (WavesToSpawn.Count == 0)
			{
				return new List<WavePart>();
			}

			return WavesToSpawn.Peek().Parts;
		}

		public void SpawnWave(Wave wave)
		{
			wave.Spawn(NextWaveCountMultiplierToAdd);
			SpawnedWaves.Add(wave);
			// The bonus is reset after each spawn, so it applies to one wave only.
			ClearNextWaveCountMultiplier();
			
			_missionMessenger.WaveSpawned(wave);

			// When a boss model exists and the queue is empty after a spawn, a new wave is built
			// from the one just spawned and set WaveDelay later. For example, a wave spawned at
			// 300 s with a 60 s delay gives 360 s.
			if (_mission.BossModel != null && WavesToSpawn.Count == 0)
			{
				var bossWave = new Wave(wave, wave.SpawnTimeFromStartSec + wave.WaveDelay, _missionMessenger, _itemService);
				
				WavesToSpawn.Enqueue(bossWave);
				_missionMessenger.WaveAdded(bossWave);
			}
		}

		public void OnItemAdded(string itemCode)
		{
			var itemModel = _gameDataManager.Items.GetItem(itemCode);
			if (itemModel.Type != ItemType.ItemDoubleNextWave)
			{
				return;
			}

			// Every held double-next-wave item is matched in order to the queued waves: item 0
			// goes to the front wave, item 1 to the next, and so on. With 2 items and 4 waves,
			// only the first two waves are set. A null item is skipped but still uses its wave
			// slot.
			var items = _itemService.GetItemsByType(ItemType.ItemDoubleNextWave).ToArray();
			var itemsCountModifier = items.Length;
			var itemsPosition = 0;
			
			foreach (var wave in WavesToSpawn)
			{
				if (itemsPosition >= itemsCountModifier)
				{
					return;
				}
				
				var item = items[itemsPosition];
				if (item != null)
				{
					wave.SetWaveMultiplier(item);
				}
				
				itemsPosition++;
			}
		}
		
		public void AddNextWaveCountMultiplier(int percentageToAdd)
		{
			// Bonuses add up as fractions: 50 then 25 gives 0.75, which the status shows as 75.
			NextWaveCountMultiplierToAdd += percentageToAdd / 100f;
			_statusObserver.UpdateDynamicStatus(NextWaveMultiplierStatusCode, (int)(NextWaveCountMultiplierToAdd * 100));
		}
		
		private void ClearNextWaveCountMultiplier()
		{
			NextWaveCountMultiplierToAdd = 0f;
			_statusObserver.RemoveMissionStatus(NextWaveMultiplierStatusCode, null);
		}

		public void AddOrxElementalSpawnPoint(Village village)
		{
			// The village is kept so that waves made later by AddWaves also get its part.
			_orxVillages.Add(village);
			
			foreach (var wave in WavesToSpawn)
			{
				if (TryGenerateWavePart(wave, village, out var wavePart))
				{
					wave.AddWavePart(wavePart);
				}
			}
			
			// Needs at least one spawned wave, since Last throws on an empty list. The new part on
			// that wave spawns at once.
			var lastSpawnedWave = SpawnedWaves.Last();
			if (TryGenerateWavePart(lastSpawnedWave, village, out var currentWavePart))
			{
				lastSpawnedWave.AddAndSpawnWavePart(currentWavePart);
			}
		}

		private bool TryGenerateWavePart(Wave wave, Village village, out WavePart wavePart)
		{
			var spawn = village.OrxSpawnPoint;
			var villageElement = village.Element.Code;
			// A village whose element has no orx code in the spawn info produces no part.
			if (spawn.OrxClanSpawnInfo.Orx.TryGetValue(villageElement, out var orxCode))
			{
				var waveIndex = wave.Index;

				var spawnOrx = new Dictionary<string, int>
				{
					{ orxCode, spawn.OrxClanSpawnInfo.OrxNumbers.GetByIndexOrLast(waveIndex) }
				};

				// Dictionary.Add throws if the support clan's code equals the main clan's code.
				if (spawn.SupportOrxClanSpawnInfo != null)
				{
					spawnOrx.Add(
						spawn.SupportOrxClanSpawnInfo.Orx[villageElement],
						spawn.SupportOrxClanSpawnInfo.OrxNumbers.GetByIndexOrLast(waveIndex));
				}
				
				wavePart = new WavePart(wave, village.Location, spawnOrx, _missionMessenger, spawn);
				return true;
			}

			wavePart = null;
			return false;
		}
		
		public void AddWaves(int waveCount)
		{
			Wave lastlAddedWave;
			// New waves continue from the last queued wave, or from the last spawned one when the
			// queue is empty, so at least one of the two must be non-empty.
			if (WavesToSpawn.Count > 0)
			{
				lastlAddedWave = WavesToSpawn.Last();
			}
			else
			{
				lastlAddedWave = SpawnedWaves.Last();
			}

			var startSpawnTime = lastlAddedWave.SpawnTimeFromStartSec;
			var waveIndex = lastlAddedWave.Index;
			
			var waves = MissionHelper.GenerateAdditionalWaves(_mission.WaveSettings, waveCount, waveIndex, startSpawnTime);
			foreach (var waveData in waves)
			{
				// Generated waves are never boss waves. Each gets one part from every remembered
				// village that yields one.
				var wave = new Wave(waveData, false, _missionMessenger, _itemService);

				foreach (var village in _orxVillages)
				{
					if (TryGenerateWavePart(wave, village, out var wavePart))
					{
						wave.AddWavePart(wavePart);
					}
				}

				WavesToSpawn.Enqueue(wave);
				
				_missionMessenger.WaveAdded(wave);
			}
		}
	}
}
