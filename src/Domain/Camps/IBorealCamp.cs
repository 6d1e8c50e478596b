/*
 * Declares a located camp tied to one boreal building and one boreal unit.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Camps
{
    public interface IBorealCamp : ICamp, IEntityWithLocation
    {
        ITileBuilding BorealBuilding { get; }

        IBorealUnit Unit { get; }
    }
}
