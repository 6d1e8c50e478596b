/*
 * Combines unit, targeting, movement, state, fog, consumer and damager contracts for an orx unit,
 * adding an AoE-avoidance flag and a speed setter.
 */
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Interfaces
{
    public interface IBaseOrxUnit : IOrxUnit, IEntityWithTarget, IMovingEntity, IEntityWithStates, IFoggedEntity, IDisposableConsumer, IDamager
    {
        bool AvoidAoe { get; }
        void SetRandomizedSpeed(float newSpeed);
    }
}
