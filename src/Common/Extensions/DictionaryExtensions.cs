/*
 * Treats a null dictionary the same as an empty one, so both are tested in one call.
 */
using System.Collections.Generic;

namespace Orx.Core.Common.Extensions
{
    public static class DictionaryExtensions
    {
        public static bool IsNullOrEmpty<T, TT>(this Dictionary<T, TT> dictionary)
        {
            return dictionary == null || dictionary.Count == 0;
        }
    }
}
