using Orx.Core.GameData.Enums;

namespace Orx.Core.Extensions
{
    public static class RewardTypeCodeExtensions
    {
        /// <summary>
        /// True for rewards whose card choices must be saved.
        /// </summary>
        public static bool CardsToSelectSaveRequired(this RewardTypeCode type)
        {
            switch (type)
            {
                case RewardTypeCode.UnlockCards:
                case RewardTypeCode.UnlockRandomCard:
                case RewardTypeCode.UpgradeCards:
                    return true;
                default:
                    return false;
            }
        }
    }
}
