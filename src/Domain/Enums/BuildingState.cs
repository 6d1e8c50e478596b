/*
 * Lists building states with explicit numbers, so reordering the members keeps each value
 * unchanged.
 */
namespace Orx.Core.Domain.Enums
{
    public enum BuildingState
    {
        Undefined = 0,
        InConstruction = 1,
        InConstructionDestroyed = 2,
        Alive = 3,
        Destroyed = 4,
        Draft = 5
    }
}
