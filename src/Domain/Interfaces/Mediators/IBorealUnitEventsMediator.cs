/*
 * Extends the unit mediator with target change, soul gain and level-up callbacks.
 */
namespace Orx.Core.Domain.Interfaces.Mediators
{
    public interface IBorealUnitEventsMediator : IUnitEventsMediator
    {
        void OnTargetChanged();
        void SoulsCountAdded(int count);
        void LevelUp();
    }
}
