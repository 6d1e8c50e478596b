/*
 * Mediator for hideable entities that adds a callback for when the entity is revealed.
 */
namespace Orx.Core.Domain.Interfaces.Mediators
{
    public interface IInvisibleEntityEventsMediator : IBaseEntityEventsMediator
    {
        void OnRevealed();
    }
}
