/*
 * Holds the mission's perks as a list beside a set of their Guids, fetches a perk by code, and
 * adds, replaces or removes mission perks.
 */
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public interface IPerkService
    {
        List<Perk> MissionPerks { get; }
        HashSet<Guid> MissionPerkIds { get; }
        Perk GetPerk(string perkCode);
        void AddMissionPerk(Perk perk);
        void ReplaceMissionPerk(Perk currentPerk, Perk nextPerk);
        void RemoveMissionPerk(Perk perk);
    }
}
