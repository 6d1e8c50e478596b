/*
 * Where a relic building is: standing in the field, hidden or installed.
 */
namespace Orx.Core.Domain.Relics
{
    public enum RelicBuildingState
    {
        StandingInField,
        Hidden,
        Installed
    }
}
