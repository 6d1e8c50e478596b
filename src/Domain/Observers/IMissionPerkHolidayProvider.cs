/*
 * Located entity that supplies a perk template and a multiplier for the mission perk holiday
 * effect.
 */
using Orx.Core.GameData.Models;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Observers
{
    public interface IMissionPerkHolidayProvider: IEntity, IEntityWithLocation
    {
        PerkTemplateModel PerkTemplate { get; }
        float GetMultiplier();
    }
}
