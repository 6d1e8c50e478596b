/*
 * Holds three sets of string codes for locked commanders, clans and ascensions; each set starts
 * empty and, being get-only, is never replaced.
 */
using System.Collections.Generic;

namespace Orx.Core.Domain
{
    public class StoryProgressData
    {
        public HashSet<string> LockedOrxCommanders { get; } = new HashSet<string>();
        public HashSet<string> LockedOrxClans { get; } = new HashSet<string>();
        public HashSet<string> LockedAscensions { get; } = new HashSet<string>();
    }
}
