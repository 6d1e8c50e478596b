/*
 * Extends unit data with per-unit progress: an optional linked card id, experience, souls, and
 * weapon, potion and perk codes.
 */
using System;

namespace Orx.Core.GameData.Interfaces {
    public interface IBorealUnitData : IUnitData {
        Guid? ConnectedCardId { get; }
        int Experience { get; }
        string Name { get; }
        int CollectedSouls { get; }
        string WeaponCode { get; }
        string[] HealPotionCodes { get; }
        string[] PersistentPerkCodes { get; }
    }
}
