/*
 * Extends damage information with a two-dimensional aim position.
 */
using UnityEngine;

namespace Orx.Core.Domain.Interfaces
{
    public interface IDamageEffectInfo : IDamageInfo
    {
        Vector2 AimPosition { get; }
    }
}
