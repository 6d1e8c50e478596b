/*
 * Sorts unit types into Orx units, Orx bosses, player-side units and dependent entities. IsOrx
 * lists every type it knows in one of two groups and throws NotImplementedException for any other.
 * IsOnPlayerSide goes through IsOrx, so a new UnitType has to be added to that switch before
 * either accepts it. IsOrxBoss, IsDependentEntity and the private IsBoreal compare against fixed
 * sets and never throw.
 */
using System;
using Orx.Core.GameData.Enums;

// ReSharper disable CommentTypo
// ReSharper disable StringLiteralTypo

namespace Orx.Core.Extensions
{
    public static class UnitTypeExtensions
    {
        public static bool IsOrx(this UnitType type)
        {
            switch (type)
            {
                case UnitType.DefaultOrx:
                case UnitType.GigaOrx:
                case UnitType.MageOrx:
                case UnitType.BossWizdomiac:
                case UnitType.BossBrutalkh:
                case UnitType.BossTrixturgh:
                case UnitType.BossFinal:
                case UnitType.TotemAgro:
                case UnitType.TrojanOrx:
                case UnitType.DemolisherOrx:
                case UnitType.MedevacOrx:
                case UnitType.ArcherOrx:
                case UnitType.BerserkOrx:
                    return true;
                case UnitType.Warrior:
                case UnitType.IllusionaryWarrior:
                case UnitType.Caravan:
                case UnitType.Monster:
                case UnitType.BorealWarrior:
                case UnitType.BorealArcher:
                case UnitType.BorealDruid:
                case UnitType.BorealRogue:
                case UnitType.BorealMage:
                    return false;
                default:
                    throw new NotImplementedException("$UnitTypeExtensions - IsOrx - type " + type +
                                                      " is not specified!");
            }
        }

        /// <summary>
        /// Every boss listed here is also in IsOrx's true group.
        /// </summary>
        public static bool IsOrxBoss(this UnitType type)
        {
            return type == UnitType.BossWizdomiac || type == UnitType.BossBrutalkh ||
                   type == UnitType.BossTrixturgh || type == UnitType.BossFinal;
        }

        /// <summary>
        /// Player side means neither Orx nor Monster, so Warrior, Caravan and all Boreal units
        /// qualify. For example, Caravan is not Orx and not Monster, so it returns true.
        /// </summary>
        public static bool IsOnPlayerSide(this UnitType type)
        {
            return !IsOrx(type) && type != UnitType.Monster;
        }

        /// <summary>
        /// Caravan is on the player side but not dependent; only warriors, illusionary warriors and
        /// the five Boreal types are.
        /// </summary>
        public static bool IsDependentEntity(this UnitType unitType)
        {
            return unitType == UnitType.Warrior ||
                   unitType == UnitType.IllusionaryWarrior ||
                   unitType.IsBoreal();
        }

        private static bool IsBoreal(this UnitType unitType)
        {
            return unitType == UnitType.BorealWarrior
                   || unitType == UnitType.BorealArcher
                   || unitType == UnitType.BorealDruid
                   || unitType == UnitType.BorealRogue
                   || unitType == UnitType.BorealMage;
        }
    }
}
