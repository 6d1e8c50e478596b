/*
 * True only for the three card-adding reward types. Every other value returns false, with no
 * exception for unlisted types.
 */
using Orx.Core.GameData.Enums;

namespace Orx.Core.Extensions
{
    public static class RewardTypeCodeExtensions
    {
        public static bool CardsToSelectSaveRequired(this RewardTypeCode type)
        {
            switch (type)
            {
                case RewardTypeCode.AddCard:
                case RewardTypeCode.AddRandomCard:
                case RewardTypeCode.AddRandomOrxCard:
                    return true;
                default:
                    return false;
            }
        }
    }
}
