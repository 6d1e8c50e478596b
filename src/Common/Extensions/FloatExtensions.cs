/*
 * Formats numbers with an explicit plus sign when positive; zero and negatives use the invariant
 * culture, while positives go through string.Format and the current culture.
 */
using System.Globalization;

namespace Orx.Core.Common.Extensions
{
    public static class FloatExtensions
    {
        /// <summary>
        /// 1.5 gives "+1.5", 0 gives "0" with no sign, and -2 gives "-2".
        /// </summary>
        public static string ToNumberWithSign(this float number)
        {
            return number > 0 ? string.Format("+{0}", number) : number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Formats the integer with a leading plus sign when positive.</summary>
        public static string ToNumberWithSign(this int number)
        {
            return number > 0 ? string.Format("+{0}", number) : number.ToString(CultureInfo.InvariantCulture);
        }
    }
}
