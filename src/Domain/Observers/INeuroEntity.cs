/*
 * Entity that receives a count from which it sets its neuro multiplier.
 */
namespace Orx.Core.Domain.Observers
{
    public interface INeuroEntity: Interfaces.IEntity
    {
        void SetNeuroMultiplier(int count);
    }
}
