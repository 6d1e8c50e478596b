/*
 * Builds a mission's wave schedule from its wave settings. Each wave gets one WavePartData per
 * spawn point it uses, and its spawn time is the running sum of delays from
 * SpawnTimeCollection.SpawnDelaySec; initial waves open spawn points one at a time, while
 * additional waves use them all and continue from a start time the caller passes in.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Helpers
{
    public static class MissionHelper
    {
        /// <summary>
        /// Makes one wave per ordered spawn point, wave i using the first i+1 points, so
        /// SpawnDelaySec needs at least as many entries as there are spawn points. Example: delays
        /// 5, 3 and 4 give spawn times 5, 8 and 12 with one, two and three points.
        /// </summary>
        public static List<WaveData> GenerateInitialWaves(MissionWaveSettings waveSettings, int waveStartIndex)
        {
            List<WaveData> result = new List<WaveData>();
            float spawnTimeFromStartSec = 0.0f;
            int orxSpawnPointsCount = waveSettings.OrderedOrxSpawnPoints.Length;
            
            for (int i = 0; i < orxSpawnPointsCount; i++)
            {
                int waveIndex = i + waveStartIndex;
                float delaySec = waveSettings.SpawnTimeCollection.SpawnDelaySec[i];
                spawnTimeFromStartSec += delaySec;
                
                OrxSpawnPoint[] spawnPointSubCollection =
                    waveSettings.OrderedOrxSpawnPoints.Take(i + 1).ToArray();
                WaveData waveData = new WaveData(GenerateWaveParts(waveIndex, ElementCode.Neutral, spawnPointSubCollection), spawnTimeFromStartSec, delaySec, waveIndex);
                
                result.Add(waveData);
            }

            return result;
        }

        /// <summary>
        /// Delays are read from index 0 for the first additional wave, not from waveIndex, and the
        /// times keep adding onto spawnTimeFromStartSec.
        /// </summary>
        public static List<WaveData> GenerateAdditionalWaves(MissionWaveSettings waveSettings, int wavesCount, int waveStartIndex, float spawnTimeFromStartSec)
        {
            List<WaveData> result = new List<WaveData>();

            for (int i = 0; i < wavesCount; i++)
            {
                int waveIndex = i + waveStartIndex;
                float delaySec = waveSettings.SpawnTimeCollection.SpawnDelaySec[i];
                spawnTimeFromStartSec += delaySec;

                WaveData waveData =
                    new WaveData(GenerateWaveParts(waveIndex, ElementCode.Neutral, waveSettings.OrderedOrxSpawnPoints),
                        spawnTimeFromStartSec,
                        delaySec, waveIndex);

                result.Add(waveData);
            }

            return result;
        }
        
        /// <summary>
        /// Each part maps the main clan's orx code for elementCode to its count for waveIndex, plus
        /// the support clan's entry when there is one; the two codes must differ, since
        /// Dictionary.Add rejects a duplicate key.
        /// </summary>
        private static WavePartData[] GenerateWaveParts(int waveIndex, ElementCode elementCode, OrxSpawnPoint[] spawnPoints)
        {
            int spawnPointsCount = spawnPoints.Length;

            WavePartData[] result = new WavePartData[spawnPointsCount];
            
            for (int i = 0; i < spawnPointsCount; i++)
            {
                OrxSpawnPoint spawnPoint = spawnPoints[i];
                Dictionary<string, int> orxesToSpawn =
                    new Dictionary<string, int>()
                    {
                        {spawnPoint.OrxClanSpawnInfo.Orx[elementCode], spawnPoint.OrxClanSpawnInfo.OrxNumbers.GetByIndexOrLast(waveIndex)}
                    };
                if (spawnPoint.SupportOrxClanSpawnInfo != null)
                {
                    orxesToSpawn.Add(spawnPoint.SupportOrxClanSpawnInfo.Orx[elementCode], spawnPoint.SupportOrxClanSpawnInfo.OrxNumbers.GetByIndexOrLast(waveIndex));
                }
                result[i] = new WavePartData(spawnPoint.Location,
                    orxesToSpawn, spawnPoint);
            }

            return result;
        }
    }
}
