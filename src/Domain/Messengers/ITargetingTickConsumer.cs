/*
 * Entity ticked on the targeting tick, receiving the game speed and the delta time.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions;

namespace Orx.Core.Domain.Messengers
{
    public interface ITargetingTickConsumer : IEntity
    {
        void OnTargetingTick(float gameSpeed, float deltaTime);
    }
}
