/*
 * Day and month pair turned into a date in the current year.
 */
using System;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class DayMonthModel
    {
        public int Day { get; set; }
        public int Month { get; set; }

        public DateTime DateTime => new DateTime(DateTime.Now.Year, Month, Day);
    }
}
