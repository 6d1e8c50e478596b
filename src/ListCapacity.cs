/*
 * Shared integer limits for list capacities and counts; as const fields, their values are compiled
 * into every assembly that reads them.
 */
namespace Orx.Core
{
    public static class ListCapacity
    {
        public const int CardsCapacity = 100;
        public const int ArtifactsCapacity = 30;
        public const int ItemsCapacity = 20;
        public const int TagsCount = 10;
        public const int CashedSetsLength = 8;
        public const int OrxCapacity = 100;
        public const int OrxCardsCapacity = 30;
        public const int MaxRewardsCount = 10;
        public const int MaxAoeTargetsCount = 32;
    }
}
