/*
 * Damage-effect mediator that adds an end-of-effect callback to the base disposal notification.
 */
namespace Orx.Core.Domain.Interfaces.Mediators
{
    public interface IDamageEffectEventMediator : IBaseEntityEventsMediator
    {
        void EffectEnded();
    }
}
