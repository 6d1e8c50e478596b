/*
 * Numeric helpers that clamp integer results to int.MinValue or int.MaxValue instead of wrapping,
 * logging an error through UnityConsole whenever clamping happens. Also provides a Euclidean
 * distance on integer coordinates.
 */
namespace Orx.Core.Common.Helpers
{
    using System;
    using Utils;

    public static class MathHelper
    {
        /// <summary>
        /// The differences are taken in int, then squared and summed in double before the square
        /// root.
        /// </summary>
        public static float Distance(int point1X, int point1Y, int point2X, int point2Y)
        {
            float x = (point1X - point2X);
            float y = (point1Y - point2Y);
            return (float) Math.Sqrt(((double) x * x) + ((double) y * y));
        }

        /// <summary>
        /// Overflow is only possible when both operands share a sign, so the fallback returns
        /// MaxValue for two positives and MinValue otherwise, e.g. int.MaxValue + 1 gives
        /// int.MaxValue.
        /// </summary>
        public static int SumIntWithoutOverflow(int value1, int value2)
        {
            try
            {
                return checked(value1 + value2);
            }
            catch (OverflowException)
            {
                UnityConsole.LogError($"MathHelper - SumWithoutOverflow: Overflow! value1={value1}, value2={value2}");
                
                if (value1 > 0 && value2 > 0)
                {
                    return int.MaxValue;
                }

                return int.MinValue;
            }
        }
        
        // If overflow happens - returns int.MaxValue or int.MinValue
        public static int MultIntWithoutOverflow(int value, float multiplier)
        {
            try
            {
                // The product is computed as a float, and the checked cast throws when it falls
                // outside the int range, e.g. 2,000,000,000 times 2 clamps to MaxValue.
                return checked((int)(value * multiplier));
            }
            catch (OverflowException)
            {
                UnityConsole.LogError($"MathHelper - MultIntWithoutOverflow: Overflow! value={value}, multiplier={multiplier}");

                if (multiplier > 0)
                {
                    return value > 0 ? int.MaxValue : int.MinValue;
                }

                // With a non-positive multiplier the sign flips: a positive value gives MinValue,
                // and any other value gives MaxValue.
                return value > 0 ? int.MinValue : int.MaxValue;
            }
        }
        
        public static int ConvertFloatToIntWithoutOverflow(float value)
        {
            try
            {
                // Truncates toward zero, e.g. 3.9 becomes 3 and -3.9 becomes -3; out-of-range
                // values clamp by sign.
                return checked((int)value);
            }
            catch (OverflowException)
            {
                UnityConsole.LogError($"MathHelper - ConvertFloatToIntWithoutOverflow: Overflow! value={value}");

                return value > 0 ? int.MaxValue : int.MinValue;
            }
        }
    }
}
