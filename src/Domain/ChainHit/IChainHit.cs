/*
 * Declares a flying chain hit with its current target, position, element, fly duration, elapsed
 * fly time and a destroyed event.
 */
using System;
using Orx.Core.Domain.Interfaces;
using UnityEngine;

namespace Orx.Core.Domain.ChainHit
{
    public interface IChainHit : IEntity
    {
        ITarget CurrentTarget { get; }

        Vector2 Position { get; }

        Element Element { get; }

        float FlyDuration { get; }
        float CurrentFlyTime { get; }

        event EventHandler<EventArgs> OnChainHitDestroyed;
    }
}
