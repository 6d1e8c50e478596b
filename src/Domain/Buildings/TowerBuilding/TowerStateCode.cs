/*
 * Lists the states a tower building can be in, from idle and shooting to deactivated and dead.
 */
namespace Orx.Core.Domain.Buildings.TowerBuilding
{
    public enum TowerStateCode
    {
        Idle,
        Shooting,
        EmittingRay,
        CoolingRay,
        Deactivated,
        Dead
    }
}
