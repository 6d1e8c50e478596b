/*
 * Parses a faction code by exact, case-sensitive match on four lowercase names. Any other text,
 * including null, empty or "Medieval", throws ArgumentOutOfRangeException.
 */
using System;

namespace Orx.Core.GameData.Enums
{
    public static class FactionCodeExtensions
    {
        public static FactionCode ToFactionCode(this string factionCode)
        {
            switch (factionCode)
            {
                case "medieval":
                    return FactionCode.Medieval;
                case "arabian":
                    return FactionCode.Arabian;
                case "slav":
                    return FactionCode.Slav;
                case "asian":
                    return FactionCode.Asian;
                default:
                    throw new ArgumentOutOfRangeException("factionCode", factionCode, null);
            }
        }
    }
}
