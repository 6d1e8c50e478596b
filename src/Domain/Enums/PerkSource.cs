/*
 * Lists where a perk can come from, such as areas, runes, level-ups, buffs, weather or artifacts.
 */
namespace Orx.Core.Domain.Enums
{
    public enum PerkSource
    {
        Area,
        Rune,
        LevelUp,
        Bastion,
        Buff,
        Weather,
        Corruption,
        Artifact,
        OrxMind,
        System
    }
}
