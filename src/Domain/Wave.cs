/*
 * WaveData and WavePartData are read-only inputs: a wave's timing, index and parts, and for each
 * part a location, counts keyed by string and a spawn point. Wave turns them into live WaveParts,
 * either from data or by copying an existing wave as a loop wave with a new spawn time. Spawn
 * marks the wave spawned, notifies the messenger, uses the multiplier item chosen through
 * SetWaveMultiplier, adds any extra multiplier and then spawns every part.
 */
using Orx.Core.Common;
using System.Collections.Generic;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Models;
using UnityEngine;
using System;
using System.Globalization;
using Orx.Core.GameData.Models.Data;

namespace Orx.Core.Domain
{
    public class WaveData
    {
        public WavePartData[] Parts { get; }
        public float SpawnTimeFromStartSec { get; }
        public float WaveDelay { get; }
        public int Index { get; }

        internal WaveData(WavePartData[] parts, float spawnTimeFromStartSec, float waveDelay, int index)
        {
            Parts = parts;
            SpawnTimeFromStartSec = spawnTimeFromStartSec;
            WaveDelay = waveDelay;
            Index = index;
        }
    }

    public class WavePartData
    {
        public Point Location { get; }
        public Dictionary<string, int> OrxCount { get; }
        public OrxSpawnPoint OrxSpawnPoint { get; }
        internal WavePartData(Point location, Dictionary<string, int> orxCount, OrxSpawnPoint orxSpawnPoint)
        {
            OrxCount = orxCount;
            OrxSpawnPoint = orxSpawnPoint;
            Location = location;
        }
    }
}

namespace Orx.Core.Domain
{
    public class Wave
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly ItemService _itemService;
        private string _waveMultiplierItemCode;

        /// <summary>
        /// A new Guid per instance, so a loop copy has its own Code while keeping the source's
        /// Index.
        /// </summary>
        public Guid Code { get; }

        public float SpawnTimeFromStartSec { get; }

        public bool IsSpawned { get; private set; }

        public bool IsDefeated { get; set; }

        public bool IsLoopWave { get; }

        public bool IsLastPrimaryWave { get; }

        public List<WavePart> Parts { get; }

        public float WaveDelay { get; }

        public int Index { get; }
        /// <summary>
        /// Starts at 1 and only changes by the amounts added in SetWaveMultiplier and Spawn; loop
        /// copies start again at 1.
        /// </summary>
        public float WaveMultiplier { get; private set; } = 1;

        public Wave(WaveData waveData, bool isLastPrimaryWave, MissionMessenger missionMessenger, ItemService itemService) : this(
            waveData.SpawnTimeFromStartSec, waveData.WaveDelay, waveData.Index, isLastPrimaryWave, false, missionMessenger, itemService)
        {
            int partsCount = waveData.Parts.Length;
            Parts = new List<WavePart>(partsCount);

            for (int wavePartIndex = 0; wavePartIndex < partsCount; wavePartIndex++)
            {
                Parts.Add(new WavePart(waveData.Parts[wavePartIndex], this, missionMessenger));
            }
        }

        /// <summary>
        /// Loop copies take the source's delay and index but never count as the last primary wave,
        /// and each part is copied and attached to the new wave.
        /// </summary>
        public Wave(Wave waveToLoop, float spawnTimeFromStartSec, MissionMessenger missionMessenger, ItemService itemService) :
            this(spawnTimeFromStartSec, waveToLoop.WaveDelay, waveToLoop.Index, false, true, missionMessenger, itemService)
        {
            int partsCount = waveToLoop.Parts.Count;
            Parts = new List<WavePart>(partsCount);

            for (int wavePartIndex = 0; wavePartIndex < partsCount; wavePartIndex++)
            {
                Parts.Add(new WavePart(waveToLoop.Parts[wavePartIndex], this, missionMessenger));
            }
        }

        /// <summary>
        /// Shared setup for both public constructors, which fill Parts afterwards and hand this
        /// wave to each WavePart.
        /// </summary>
        private Wave(float spawnTimeFromStartSec, float waveDelay, int index, bool isLastPrimaryWave, bool isLoopWave, MissionMessenger missionMessenger, ItemService itemService)
        {
            Code = Guid.NewGuid();
            this._missionMessenger = missionMessenger;
            this._itemService = itemService;
            WaveDelay = waveDelay;
            Index = index;
            this.SpawnTimeFromStartSec = spawnTimeFromStartSec;
            IsLoopWave = isLoopWave;
            this.IsLastPrimaryWave = isLastPrimaryWave;
        }

        public void Spawn(float nextWaveCountMultiplierToAdd)
        {
            IsSpawned = true;
            _missionMessenger.WaveSpawning();
            // The multiplier item is used only here at spawn, so SetWaveMultiplier has to be
            // called before Spawn for the item to be used.
            if (!string.IsNullOrEmpty(_waveMultiplierItemCode))
            {
                _itemService.UseItem(_waveMultiplierItemCode);
            }

            // Added before any part spawns. Example: 1, plus 0.5 from an item, plus 0.25 here
            // gives 1.75.
            if (nextWaveCountMultiplierToAdd != 0)
            {
                WaveMultiplier += nextWaveCountMultiplierToAdd;                
            }
            
            foreach (WavePart wavePart in Parts)
            {
                wavePart.Spawn();
            }
        }

        public void SetWaveMultiplier(ItemModel item)
        {
            // Parsing uses the invariant culture, so "0.5" reads the same in every locale; a value
            // that does not parse throws ApplicationException.
            if (!float.TryParse(item.Settings["WaveMultiplier"], NumberStyles.Float, CultureInfo.InvariantCulture, out float waveCountMultiplier))
            {
                throw new ApplicationException(
                    $"Item with Code {item.Code} is MISSING \"WaveMultiplier\" in Settings!");
            }

            // Each call adds to the multiplier, and the latest item code replaces any earlier one.
            WaveMultiplier += waveCountMultiplier;
            _waveMultiplierItemCode = item.Code;
        }

        public void EnteredBattle()
        {
            _missionMessenger.Invoke(new WaveEnteredBattleEventArgs(this));
        }

        public void AddWavePart(WavePart wavePart)
        {
            Parts.Add(wavePart);
        }

        /// <summary>
        /// The part joins Parts before it spawns.
        /// </summary>
        public void AddAndSpawnWavePart(WavePart wavePart)
        {
            AddWavePart(wavePart);
            wavePart.Spawn();
        }
    }
}
