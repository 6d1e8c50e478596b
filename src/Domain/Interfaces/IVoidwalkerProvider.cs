/*
 * Exposes a combinable entity together with a float percentage.
 */
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Interfaces
{
    public interface IVoidwalkerProvider : IEntity
    {
        IEntityToCombine EntityToCombine { get; }
        float Percentage { get; }
    }
}
