/*
 * Gives entities a map position in three linked forms: a continuous Vector2 position, a grid Point
 * location and a Cell. StaticPositionBlock fixes these at construction, with an explicit or a
 * single-point set of occupied locations. BasePositionBlock lets them change through
 * UpdatePosition and calls overridable hooks only when the location or cell actually changes.
 * PositionBlock forwards those hooks to its entity. PositionBlockWithLocations keeps a one-point
 * location set that follows the location and raises an event on each move.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using UnityEngine;

namespace Orx.Core.Domain.Blocks
{
    public class StaticPositionBlock : IPositionBlock
    {
        private readonly Point _location;
        private readonly Cell _cell;
        private readonly Vector2 _position;
        
        public Point Location => _location;
        public HashSet<Point> Locations { get; }
        public Cell Cell => _cell;
        public Vector2 Position => _position;

        public StaticPositionBlock(Point location) : this(location, location.ToCell()) { }

        /// <summary>
        /// Position is taken from the cell rather than from the point, and Locations holds only
        /// this point.
        /// </summary>
        public StaticPositionBlock(Point location, Cell cell) : this(location, new HashSet<Point>{location}, cell) { }
        
        public StaticPositionBlock(Corner corner) : this(corner.ToV2(), corner.GetConnectedLocationHashSet()) { }

        /// <summary>
        /// Location and cell are both derived from the same vector. With no set given, the occupied
        /// set holds only the derived point. A set that is passed in is stored as given.
        /// </summary>
        public StaticPositionBlock(Vector2 position, HashSet<Point> locations = null)
        {
            _location = position.ToPoint();
            Locations = locations ?? new HashSet<Point> {_location};
            _cell = position.ToCell();
            _position = position;
        }

        private StaticPositionBlock(Point location, HashSet<Point> locations, Cell cell)
        {
            _location = location;
            Locations = locations;
            _cell = cell;
            _position = cell.ToV2();
        }
    }
    
    /// <summary>
    /// The constructor writes the fields directly, so no hook runs for the starting position.
    /// </summary>
    public abstract class BasePositionBlock : IPositionBlock
    {
        private Point _location;
        private Vector2 _position;
        private Cell _cell;

        public Vector2 Position => _position;

        public Cell Cell
        {
            get => _cell;
            private set
            {
                if (_cell != value)
                {
                    _cell = value;
                    CellChanged(_cell);
                }
            }
        }

        public Point Location
        {
            get => _location;
            private set
            {
                if (_location != value)
                {
                    var oldValue = _location;
                    _location = value;
                    LocationChanged(_location, oldValue);
                }
            }
        }

        protected BasePositionBlock(Vector2 position)
        {
            _location = position.ToPoint();
            _cell = position.ToCell();
            _position = position;
        }

        /// <summary>
        /// Position is stored first, then Location, then Cell. A LocationChanged hook therefore
        /// sees the new Position but still the old Cell.
        /// </summary>
        public void UpdatePosition(Vector2 position)
        {
            _position = position;
            Location = position.ToPoint();
            Cell = position.ToCell();
        }

        /// <summary>
        /// Same order as the Vector2 overload, with each form converted from the 3D position by
        /// MapHelper.
        /// </summary>
        public void UpdatePosition(Vector3 position3D)
        {
            _position = MapHelper.ConvertV3ToV2(position3D);
            Location = MapHelper.ConvertV3ToPoint(position3D);
            Cell = MapHelper.ConvertV3ToCell(position3D);
        }

        protected virtual void LocationChanged(Point location, Point oldLocation)
        { }

        protected virtual void CellChanged(Cell cell)
        { }
    }

    public class PositionBlock : BasePositionBlock
    {
        private readonly IEntityToMove _entity;

        public PositionBlock(IEntityToMove entity, Vector2 position) : base(position)
        {
            _entity = entity;
        }

        protected override void LocationChanged(Point location, Point oldLocation)
        {
            base.LocationChanged(location, oldLocation);
            _entity.LocationChanged(location);
        }

        protected override void CellChanged(Cell cell)
        {
            base.CellChanged(cell);
            _entity.PositionBlockOnCellChanged(cell);
        }
    }

    /// <summary>
    /// The exposed set is the same instance each time. It is cleared and refilled in place, so
    /// references to it always show only the current location.
    /// </summary>
    public class PositionBlockWithLocations : BasePositionBlock
    {
        public HashSet<Point> Locations => _locations;

        private readonly HashSet<Point> _locations;

        public event EventHandler<LocationsChangedEventArgs> OnLocationsChanged;

        public PositionBlockWithLocations(Vector2 position) : base(position)
        {
            _locations = new HashSet<Point> {Location};
        }

        protected override void LocationChanged(Point location, Point oldLocation)
        {
            base.LocationChanged(location, oldLocation);
            _locations.Clear();
            _locations.Add(location);

            // The old-location set is built only when someone is subscribed. The event is raised
            // with a null sender, and its new-locations argument is the live set.
            if (OnLocationsChanged == null)
            {
                return;
            }

            var oldLocations = new HashSet<Point> {oldLocation};
            OnLocationsChanged.Invoke(null, new LocationsChangedEventArgs(oldLocations, _locations));
        }
    }
}
