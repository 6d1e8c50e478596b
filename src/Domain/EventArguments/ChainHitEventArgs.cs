/*
 * EventArgs pairing an entity with a chain hit; the constructor takes the entity first, the
 * reverse of the property order.
 */
using System;
using Orx.Core.Domain.ChainHit;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.EventArguments
{
    
    public class ChainHitEventArgs : EventArgs
    {
        public IChainHit ChainHit { get; }

        public IEntity Entity { get; }

        public ChainHitEventArgs(IEntity entity, IChainHit chainHit)
        {
            ChainHit = chainHit;
            Entity = entity;
        }
    }
}
