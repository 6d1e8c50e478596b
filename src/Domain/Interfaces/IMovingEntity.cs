/*
 * Describes a moving entity with its current cell, basic and current speed, and events for speed,
 * cell and location changes.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using UnityEngine;

namespace Orx.Core.Domain.Interfaces
{
    public interface IMovingEntity : IEntity, IEntityWithLocation
    {
        Cell Cell { get; }
        
        float BasicSpeed { get; }
        float Speed { get; }

        event EventHandler OnSpeedChanged;
        event EventHandler<CellChangedEventArgs> OnCellChanged;
        event EventHandler OnLocationChanged;

        /// <summary>
        /// Follows the Try pattern: the returned bool tells whether the out direction holds a
        /// usable value.
        /// </summary>
        bool TryGetMoveMapDirection(out Vector3 direction);
    }
}
