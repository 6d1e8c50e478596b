/*
 * Declares a camp that lists its move locations; TryMove reports whether a move to a point
 * succeeded.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Camps
{
    public interface IMovableCamp : ICamp
    {
        bool CanMove { get; }

        CampMoveLocation[] GetMoveLocations();

        bool TryMove(Point location);
    }
}
