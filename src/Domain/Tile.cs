/*
 * A map tile: its location, rotated ground sides, topping rule, and whether it is still neutral.
 * The neutral flag changes only through ToPlayer, and a real change is reported to a mediator.
 * SetMediator must therefore be called before a neutral tile is claimed.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Extensions;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain
{
    [Serializable]
    public class Tile
    {
        public Point Location;
        ITileMediator _mediator;

        public GroundType[] Sides { get; }
        public bool ToppingAllowed { get; }

        public bool IsLocked;
        bool _isNeutral;

        public bool IsNeutral
        {
            get => _isNeutral;
            private set
            {
                // Setting the same value does nothing, so the mediator hears only real changes.
                if (_isNeutral == value) return;
                _isNeutral = value;
                _mediator.IsNeutralChanged(_isNeutral);
            }
        }

        public bool HasNomadLandSides { get; }

        /// <summary>
        /// The model's sides are rotated by the rotation's integer value before being stored.
        /// </summary>
        public Tile(TileModel tileModel, Point location, Rotation rotation)
            : this(location, tileModel.Sides.RotateSides((int)rotation), tileModel.IsNeutral())
        {
            ToppingAllowed = tileModel.ToppingAllowed;
        }

        public Tile(Point location, GroundType[] sides, bool isNeutral)
        {
            this.Location = location;
            this.Sides = sides;

            this.HasNomadLandSides = this.Sides.HasNomadLandSides();

            // Set on the field directly, so building the tile never calls the mediator, which may
            // not be set yet.
            this._isNeutral = isNeutral;
        }

        public void SetMediator(ITileMediator mediator)
        {
            _mediator = mediator;
        }

        public void ToPlayer()
        {
            IsNeutral = false;
        }
    }
}
