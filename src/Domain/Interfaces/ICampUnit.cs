/*
 * Describes a unit that belongs to a camp and holds an ordered cell position, which can be
 * replaced through UpdateOrderedPosition.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Camps;
using UnityEngine;

namespace Orx.Core.Domain.Interfaces
{
    public interface ICampUnit : IUnit, IMovingEntity, IEntityWithTarget, IEntityWithStates, IDamager
    {
        ICamp Camp { get; }
        Cell OrderedPosition { get; }
        void UpdateOrderedPosition(Cell newOrderedPosition);
    }
}
