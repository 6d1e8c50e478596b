/*
 * Exposes a structure part's grid point and the directions of its sides.
 */
using Orx.Core.Common;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IStructurePart : IEntity
    {
        Point Location { get; }
        Direction[] Sides { get; }
    }
}
