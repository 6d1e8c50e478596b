/*
 * Counts neuro entities, which are added and removed one at a time.
 */
namespace Orx.Core.Domain.Observers
{
    public interface INeuroObserver
    {
        int NeuroEntityCount { get; }
        void AddNeuroEntity(INeuroEntity entity);
        void RemoveNeuroEntity(INeuroEntity entity);
    }
}
