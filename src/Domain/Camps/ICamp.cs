using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Camps
{
    /// <summary>
    /// A camp on the map that holds units.
    /// </summary>
    public interface ICamp : IEntity, IEntityWithLocation
    {
    }
}
