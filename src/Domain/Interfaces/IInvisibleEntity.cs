/*
 * Describes a sided, located entity that can be invisible and revealed, with calls to reveal or
 * cancel the reveal and a change event.
 */
using System;

namespace Orx.Core.Domain.Interfaces
{
    public interface IInvisibleEntity : IEntity, IEntityWithLocation, IEntityWithSide
    {
        bool IsInvisible { get; }
        bool IsRevealed { get; }
        void Reveal();
        void CancelReveal();
        event Action OnInvisibleChanged;
    }
}
