/*
 * Describes an entity that a restore provider can restore, with need and readiness flags, a
 * restore time and a restore call.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IRestorable
    {
        IRestoreProvider RestoreProvider { get; }
        bool CanBeRestored { get; }
        bool NeedRestore { get; }
        int TimeToRestore { get; }
        void Restore();
    }
}
