/*
 * Lets an entity receive an IBaseEntityEventsMediator through a single setter method.
 */
using Orx.Core.Domain.Interfaces.Mediators;

namespace Orx.Core.Domain.Interfaces
{
    public interface IBaseEntityWithMediator
    {
        void SetEventsMediator(IBaseEntityEventsMediator mediator);
    }
}
