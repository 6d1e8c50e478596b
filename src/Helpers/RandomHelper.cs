/*
 * Random helpers for jittering values and for weighted picks. Randomize and the XZ methods spread
 * numbers evenly around a value, using the shared TrueRnd. GetEntities draws keys without
 * replacement, each with odds in proportion to its integer weight, using a Random passed in by the
 * caller. GetCards calls GetEntities once per card so that each picked card, and the codes in its
 * UpgradeList, can be barred from later draws. CombineWeights merges two weight tables before such
 * a draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.Helpers
{
    public static class RandomHelper
    {
        /// <summary>
        /// Shared generator for the jitter methods; GetCards and GetEntities take a Random argument
        /// instead, so a caller can pass a seeded one to repeat a draw.
        /// </summary>
        public static readonly System.Random TrueRnd = new System.Random();

        public static float Randomize(this float value, float maxDeviation)
        {
            // The deviation is relative: with value 10 and maxDeviation 0.2 the result lies in [8,
            // 12).
            var deviation = GetRandomDeviation(maxDeviation);
            return value + deviation * value;
        }

        public static float GetRandomDeviation(float maxDeviation)
        {
            // NextDouble is in [0, 1), so shifting by 0.5 and scaling by 2 * maxDeviation gives
            // [-maxDeviation, maxDeviation).
            return ((float) (TrueRnd.NextDouble() - 0.5) * maxDeviation * 2F);
        }

        public static Vector3 RandomizeXZ(this Vector3 value, float maxDeviation)
        {
            // Unlike Randomize this adds an absolute offset: x and z each move independently by up
            // to maxDeviation and y is kept. The delta variables hold final coordinates, not
            // offsets.
            var deltaX = value.x + (float)(TrueRnd.NextDouble() - 0.5) * maxDeviation * 2F;
            var deltaZ = value.z + (float)(TrueRnd.NextDouble() - 0.5) * maxDeviation * 2F;
            return new Vector3(deltaX, value.y, deltaZ);
        }
        
        public static Vector3 GetRandomizingVectorXZ(float maxDeviation)
        {
            var deltaX = (float)(TrueRnd.NextDouble() - 0.5) * maxDeviation * 2F;
            var deltaZ = (float)(TrueRnd.NextDouble() - 0.5) * maxDeviation * 2F;
            // Only the offset is returned, with y zero, so it can be added to a position later.
            return new Vector3(deltaX, 0, deltaZ);
        }
        
        public static string[] GetCards(System.Random rnd, Dictionary<string, int> entities, int count, HashSet<string> allowedEntities = null, bool allowDuplicates = false)
        {
            var codes = new List<string>(count);
            var uniqueEntities = new List<string>();
            // Copy of entities limited to allowedEntities; a null set keeps every entry.
            var resultEntities = new Dictionary<string, int>();
            foreach (var keyValuePair in entities)
            {
                if(allowedEntities != null && !allowedEntities.Contains(keyValuePair.Key)) continue;
                resultEntities.Add(keyValuePair.Key, keyValuePair.Value);
            }

            // One draw per pass lets the exclusion list grow between draws; a pass that finds
            // nothing left adds nothing, so the array can be shorter than count.
            for (var i = 0; i < count; i++)
            {
                var newEntities = GetEntities(rnd, resultEntities, 1, uniqueEntities);
                if(newEntities.Length == 0) continue;
                codes.Add(newEntities[0]);
                if (allowDuplicates) continue;
                // Without duplicates, the drawn code and every code in its UpgradeList are
                // excluded from the remaining draws, which requires GameDataManager.Instance and
                // its card data.
                uniqueEntities.Add(newEntities[0]);
                var card = GameDataManager.Instance.Cards.GetItem(newEntities[0]);
                if (card.UpgradeList != null && card.UpgradeList.Length > 0)
                {
                    uniqueEntities.AddRange(card.UpgradeList);
                }
            }

            return codes.ToArray();
        }

        public static T[] GetEntities<T>(System.Random rnd, Dictionary<T, int> rawEntities, int count, IEnumerable<T> excludedEntities = null)
        {
            // Excluded keys are filtered into a new dictionary; with no exclusions rawEntities is
            // read as is and never modified.
            var entities = excludedEntities != null ? rawEntities.Where(x => !excludedEntities.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value) : rawEntities;

            // Each key can be picked at most once, so count is capped at the number of candidates.
            count = entities.Count < count ? entities.Count : count;
            var result = new T[count];
            var sum = entities.Sum(x => x.Value);
            for (var i = 0; i < count; i++)
            {
                // rand is in [1, sum]; walking keys in order, the first whose running weight total
                // reaches rand wins. With A=1 and B=3, rand 1 gives A and rand 2 to 4 give B, so A
                // has odds 1/4.
                var rand = rnd.Next(sum) + 1;
                var currentSum = 0;
                foreach (var keyValuePair in entities)
                {
                    // Picked keys are skipped and their weight is taken out of sum, so later draws
                    // use only the remaining weights.
                    if (result.Contains(keyValuePair.Key)) continue;
                    currentSum += keyValuePair.Value;
                    if (rand > currentSum) continue;
                    result[i] = keyValuePair.Key;
                    sum -= keyValuePair.Value;
                    break;
                }
            }
            return result;
        }
        
        public static Dictionary<T, int> CombineWeights<T>(Dictionary<T, int> weights1, Dictionary<T, int> weights2)
        {
            // When one side is null or empty, the other is returned itself rather than a copy, so
            // the result is null when both are null.
            if (weights1 == null || weights1.Count == 0) return weights2;
            if (weights2 == null || weights2.Count == 0) return weights1;
            
            // Otherwise a new dictionary is built and neither input changes; weights for shared
            // keys add up, so {A:2} and {A:3, B:1} give {A:5, B:1}.
            var result = new Dictionary<T, int>(weights1);

            foreach (var entity in weights2)
            {
                if (result.TryGetValue(entity.Key, out var existingWeight))
                {
                    result[entity.Key] = existingWeight + entity.Value;
                }
                else
                {
                    result.Add(entity.Key, entity.Value);
                }
            }
            
            return result;
        }
    }
}
