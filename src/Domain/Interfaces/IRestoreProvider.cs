/*
 * Exposes a located entity that reports whether it can restore.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IRestoreProvider : IEntityWithLocation, IEntity
    {
        bool CanRestore();
    }
}
