/*
 * Extends a perk holder with rune perks, a rune slot count, and rune addition by code with a
 * check.
 */
using System.Collections.Generic;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithRunes : IEntityWithPerks
    {
        List<Perk> RunePerks { get; }
        int RuneSlotCount {  get; }
        bool CanAddRune(string runeCode);
        void AddRune(string runeCode);
    }
}
