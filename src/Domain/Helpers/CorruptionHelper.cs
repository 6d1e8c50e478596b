/*
 * Maps a corruption value, clamped to 0..max, onto an integer level from 0 to count-1 using
 * equal-width bands.
 */
namespace Orx.Core.Domain.Helpers
{
    public static class CorruptionHelper
    {
        public static int GetCorruptionLevel(int corruptionValue, int maxCorruptedValue, int corruptionLevelCount)
        {
            if (corruptionLevelCount < 2)
            {
                return 0;
            }

            // From here the count holds the top level: value 70, max 100 and count 5 give a band
            // of 25 and level 2.
            corruptionLevelCount--;

            int newCorruptionValue = corruptionValue > maxCorruptedValue ? maxCorruptedValue : corruptionValue;

            if (newCorruptionValue < 0)
            {
                newCorruptionValue = 0;
            }
        
            int range = System.Math.Max(1, maxCorruptedValue / corruptionLevelCount);
        
            int level = newCorruptionValue / range;

            // Band truncation can overshoot: max 10 and count 5 give a band of 2, so value 10
            // yields 5, which is capped to 4.
            if (level > corruptionLevelCount)
            {
                level = corruptionLevelCount;
            }
        
            return level;
        }
    }
}
