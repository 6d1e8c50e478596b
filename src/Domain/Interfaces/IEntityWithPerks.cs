/*
 * Manages an entity's perk list: reset to initial perks with a blocked set and an element, single
 * and batch addition or removal, replacement, blocking by code, and a CanAddNewPerk check.
 */
using System.Collections.Generic;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithPerks : IEntityWithAttributes, IEntityWithElement
    {
        List<Perk> Perks { get; }
        void ResetPerks(List<Perk> initialPerks, HashSet<string> blockedPerks, Element initialElement);
        bool CanAddNewPerk(Perk perk);
        void AddPerk(Perk perk);
        void AddPerks(List<Perk> perks);
        void RemovePerk(Perk perk);
        void RemovePerks(List<Perk> perks);
        void ReplacePerk(Perk currentPerk, Perk nextPerk);
        void BlockPerk(string perkCode);
    }
}
