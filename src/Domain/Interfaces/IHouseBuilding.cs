/*
 * Reports whether a building counts as a house.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IHouseBuilding
    {
        bool IsHouse { get; }
    }
}
