/*
 * Builds rich-text sprite tags from icon names, and splits settings strings into codes on
 * newlines, commas and spaces.
 */
using System;

namespace Orx.Core.Common.Extensions
{
    public static class StringExtensions
    {
        public static string ToSpriteName(this string iconName)
        {
            return $"<sprite name={iconName}>";
        }
        
        public static string[] SettingsStringToCodes(this string settingsString)
        {
            // Empty pieces are dropped, so "a, b\nc" gives ["a", "b", "c"].
            return settingsString.Split(new [] { '\n', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
