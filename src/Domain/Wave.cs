using Orx.Core.Common;
using System.Collections.Generic;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Models;
using Orx.Core.Domain.Services;
using Orx.Core.VisualObject.Managers;
using Orx.Core.VisualObject;
using Orx.Core.UI.Infrastructure.Services;
using Orx.Core.UI.Infrastructure.Managers;
using Orx.Core.UI.Elements;
using Orx.Core.UI.Infrastructure.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Domain.WaveMessengers;
using UnityEngine;

namespace Orx.Core.Domain
{
    /// <summary>
    /// One enemy wave: its spawn parts, the time of its start from the mission start, a delay, and
    /// its position in order.
    /// </summary>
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

    /// <summary>
    /// One spawn part of a wave. OrxCount maps a unit code to the number to spawn at Location.
    /// </summary>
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
