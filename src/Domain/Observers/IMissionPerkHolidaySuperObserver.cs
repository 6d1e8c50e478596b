using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Observers
{
    /// <summary>
    /// Для доступа ко всем обзерверам окказий миссионных перков
    /// </summary>
    public interface IMissionPerkHolidaySuperObserver
    {
        /// <summary>
        /// Returns the observer that belongs to the given perk template.
        /// </summary>
        IMissionPerkHolidayObserver GetObserver(PerkTemplateModel perkTemplateModel);
    }
}
