/*
 * Extends a wonder target with its collectable wonder, a flag for collection in progress, and
 * calls to start or cancel collection.
 */
using Orx.Core.Domain.Wonders;

namespace Orx.Core.Domain.Interfaces
{
    public interface ICollectableWonderTarget : IWonderTarget
    {
        ICollectableWonder CollectableWonder { get; }
        bool BeingCollected { get; }
        void StartCollection();
        void CancelCollection();
    }
}
