/*
 * Soil generation settings made of a fill percent, a minimum part count and a connect percent.
 * Range problems are logged rather than thrown, and the values are kept as given.
 */
using System;

using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class MapSoilModel
    {
        public int FillPercent { get; set; }

        public int MinPartCount { get; set; }

        public int ConnectPercent { get; set; }

        public MapSoilModel()
        {
        }

        /// <summary>
        /// Validates right after assignment. The parameterless constructor does not validate, so
        /// code that uses it must call Validate itself.
        /// </summary>
        public MapSoilModel(int fillPercent, int minPartCount, int connectPercent)
        {
            FillPercent = fillPercent;
            MinPartCount = minPartCount;
            ConnectPercent = connectPercent;

            Validate();
        }

        /// <summary>
        /// Accepted ranges are FillPercent 1 to 100, MinPartCount at least 1 and ConnectPercent 0
        /// to 100. For example, (0, 2, 150) logs two errors and keeps all three values.
        /// </summary>
        public void Validate()
        {
            if (FillPercent < 1)
            {
                Debug.LogError($"{GetType().Name} : Invalid FillPercent = {FillPercent}! FillPercent should be greater than 0!");
            }

            if (FillPercent > 100)
            {
                Debug.LogError($"{GetType().Name} : Invalid FillPercent = {FillPercent}! FillPercent should be less than 101!");
            }

            if (MinPartCount < 1)
            {
                Debug.LogError($"{GetType().Name} : Invalid MinPartCount = {MinPartCount}! MinPartCount should be greater than 0!");
            }

            if (ConnectPercent < 0)
            {
                Debug.LogError($"{GetType().Name} : Invalid ConnectPercent = {ConnectPercent}! ConnectPercent should be greater than -1!");
            }

            if (ConnectPercent > 100)
            {
                Debug.LogError($"{GetType().Name} : Invalid ConnectPercent = {ConnectPercent}! ConnectPercent should be less than 101!");
            }
        }
    }
}
