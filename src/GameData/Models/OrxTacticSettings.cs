/*
 * Holds one integer tactic setting read from game data.
 */
using System;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class OrxTacticSettings
    {
        public int AoEDamageDealtOnEnableOrxMind { get; set; }
    }
}
