/*
 * Extends a path target with a two-dimensional aim position.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface ITarget : IPathTarget
    {
        UnityEngine.Vector2 AimPosition { get; }
    }
}
