/*
 * Holds a single sound timing value, an integer number of seconds.
 */
using System;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class SoundSettings
    {
        public int TimeLeftToPlayTickTokSec { get; set; }
    }
}
