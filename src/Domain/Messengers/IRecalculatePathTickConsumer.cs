/*
 * Entity ticked for path recalculation, given the game speed and the frame delta time.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions;

namespace Orx.Core.Domain.Messengers
{
    public interface IRecalculatePathTickConsumer : IEntity
    {
        void OnRecalculatePathTick(float gameSpeed, float deltaTime);
    }
}
