/*
 * Serializable record pairing an integer level Code with a PerkCode and a RequiredRuneCount.
 */
using System;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class CastleLevelModel
    {
        public int Code { get; set; }
        public string PerkCode { get; set; }
        public int RequiredRuneCount { get; set; }
    }
}
