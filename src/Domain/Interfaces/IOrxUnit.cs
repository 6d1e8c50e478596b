/*
 * Extends a unit with a check on whether it can start the day.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IOrxUnit : IUnit
    {
        bool CanStartDay();
    }
}
