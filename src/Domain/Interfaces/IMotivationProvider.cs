/*
 * Exposes a located provider's active flag, its shared motivation percentage, and the combinable
 * entity behind it.
 */
using UnityEngine;

namespace Orx.Core.Domain.Interfaces
{
    public interface IMotivationProvider : IEntityWithLocation
    {
        bool IsActive { get; }
        float PercentOfSharedMotivationStats { get; }
        IEntityToCombine Entity { get; }
    }
}
