/*
 * Exposes an entity's element, a setter, and an argument-less change event.
 */
using System;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithElement
    {
        Element Element {  get; }
        event Action OnElementChanged;
        void SetElement(Element element);
    }
}
