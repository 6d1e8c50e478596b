/*
 * Adds to reveal progress the sets of locked clan, commander and ascension codes, and a sealed
 * check per story part.
 */
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public interface IStoryProgressService : IRevealProgressService
    {
        HashSet<string> LockedOrxClans { get; }
        HashSet<string> LockedOrxCommanders { get; }
        HashSet<string> LockedAscensions { get; }
        bool IsSealed(string storyPartCode);
    }
}
