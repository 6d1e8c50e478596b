/*
 * Places one boreal unit beside a tile building, at a fixed position, and passes area-effect perks
 * on to that unit. The constructor creates the unit through the factory and registers with the
 * area-effect observer; Disposed removes that registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine;

namespace Orx.Core.Domain.Camps
{
    public class BorealCamp : BaseDomainEntity, IBorealCamp, IEntityWithLocation, IAreaEffectRecipient
    {

        #region FIELDS

        private readonly AreaEffectObserver _areaEffectObserver;
        private readonly StaticPositionBlock _staticPositionBlock;


        #endregion


        #region PROPERTIES

        public Point Location => _staticPositionBlock.Location;
        public Vector2 Position => _staticPositionBlock.Position;
        public Cell CenterCell => _staticPositionBlock.Cell;
        public HashSet<Point> Locations => _staticPositionBlock.Locations;
        public IBorealUnit Unit { get;  }
        public ITileBuilding BorealBuilding { get; }

        #endregion


        #region EVENTS

        public event EventHandler<LocationsChangedEventArgs> OnLocationsChanged;

        #endregion
        #region CONSTRUCTORS
        /// <summary>
        /// Shifts the spawn cell two cells back on each axis from the building; a building at cell
        /// (10, 10) spawns its unit at (8, 8).
        /// </summary>
        private static readonly Cell _positionOffset = new Cell(-2, -2);

        public BorealCamp(ITileBuilding building, ICampData campData, UnitFactory unitFactory, AreaEffectObserver areaEffectObserver) : base(EntityType.Camp)
        {
            _areaEffectObserver = areaEffectObserver;
            BorealBuilding = building;
            _staticPositionBlock = new StaticPositionBlock(building.Location);
            // The unit data must hold a Tags attribute, or First throws.
            var tags = campData.UnitData.Attributes.First(x => x.AttributeCode == AttributeEnum.Tags).BasicList;
            var unitSquad = new CampUnitSquad(tags);
            var spawnCell = building.Location.ToCell() + _positionOffset;
            // The same cell is passed twice, and the explicit cast throws if the factory returns a
            // unit that is not an IBorealUnit.
            Unit = (IBorealUnit)unitFactory.CreateWarrior(campData.UnitData, spawnCell, spawnCell, this, unitSquad, null);
            areaEffectObserver.RegisterRecipient(this);
        }
        #endregion
        #region METHODS

        public void AreaEffectAdded(AreaEffect areaEffect)
        {
            // Only perks are forwarded; effects without one are ignored on both add and remove.
            if (areaEffect.Perk != null)
            {
                Unit.AddPerk(areaEffect.Perk);
            }
        }

        public void AreaEffectRemoved(AreaEffect areaEffect)
        {
            if (areaEffect.Perk != null)
            {
                Unit.RemovePerk(areaEffect.Perk);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            // Undoes the registration made in the constructor.
            _areaEffectObserver.RemoveRecipient(this);
        }
        #endregion
    }
}
