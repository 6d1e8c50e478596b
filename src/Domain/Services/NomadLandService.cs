/*
 * Holds the mission's nomad lands, nomad land parts, tile locations, fence buildings and unowned
 * holiday empower plugins. All five lists come from Unity's CollectionPool. The properties return
 * the same list instances, so other code fills and reads them directly. This class itself appends
 * only fences and orphan plugins. Location lookups scan the lands linearly. Dispose disposes each
 * land and hands all five lists back to their pools, after which neither the service nor any list
 * reference taken from it should be used.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Plugins.BuildingPlugins;
using Orx.Core.GameData.Enums;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Services
{
    public class NomadLandService : INomadLandService
    {
        readonly List<Point> _nomadLandLocations;
        readonly List<NomadLandPart> _nomadLandParts;
        readonly List<NomadLand> _nomadLands;
        readonly List<Building> _fences;
        readonly List<HolidayEmpowerPlugin> _orphanHolidayEmpowerPlugins;
        public List<Point> NomadLandTiles => _nomadLandLocations;
        public List<NomadLand> NomadLands => _nomadLands;
        public List<NomadLandPart> NomadLandParts => _nomadLandParts;
        public List<Building> Fences => _fences;
        public List<HolidayEmpowerPlugin> OrphanHolidayEmpowerPlugins => _orphanHolidayEmpowerPlugins;


        public NomadLandService()
        {
            // Pooled lists are cleared on release, so each list starts empty here.
            _nomadLands = CollectionPool<List<NomadLand>, NomadLand>.Get();
            _nomadLandParts = CollectionPool<List<NomadLandPart>, NomadLandPart>.Get();
            _nomadLandLocations = CollectionPool<List<Point>, Point>.Get();
            _fences = CollectionPool<List<Building>, Building>.Get();
            _orphanHolidayEmpowerPlugins = CollectionPool<List<HolidayEmpowerPlugin>, HolidayEmpowerPlugin>.Get();
        }

        /// <summary>
        /// The first land in list order whose Locations contains the point wins; on a miss it
        /// returns false with nomadLand set to null.
        /// </summary>
        public bool TryGetNomadLandByLocation(Point location, out NomadLand nomadLand)
        {
            nomadLand = null;
            foreach (var land in _nomadLands)
            {
                if (land.Locations.Contains(location))
                {
                    nomadLand = land;
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Same scan as TryGetNomadLandByLocation, but a miss throws ApplicationException, for
        /// callers that require the point to belong to a land.
        /// </summary>
        public NomadLand GetNomadLandByLocation(Point location)
        {
            foreach (var land in _nomadLands)
            {
                if (land.Locations.Contains(location))
                {
                    return land;
                }
            }

            throw new ApplicationException($"{nameof(NomadLandService)} - {nameof(GetNomadLandByLocation)}: " +
                                           $"Unable to get {nameof(NomadLand)} by location {location}!");
        }
        
        /// <summary>
        /// Only entries whose EntityType is FencePart are kept, and each is cast to Building; a
        /// FencePart that is not a Building throws InvalidCastException.
        /// </summary>
        public void AddFences(List<ITileBuilding> newBuildings)
        {
            var buildingsCount = newBuildings.Count;
            for (var i = 0; i < buildingsCount; i++)
            {
                if (newBuildings[i].EntityType == EntityType.FencePart)
                    _fences.Add((Building)newBuildings[i]);
            }
        }
        
        public void AddOrphanHolidayEmpowerPlugin(HolidayEmpowerPlugin holidayEmpowerPlugin)
        {
            _orphanHolidayEmpowerPlugins.Add(holidayEmpowerPlugin);
        }

        /// <summary>
        /// Lands are disposed before their list is released, because releasing clears the list and
        /// would lose the references.
        /// </summary>
        public void Dispose()
        {
            var nomadLandsCount = _nomadLands.Count;
            for (var i = 0; i < nomadLandsCount; i++)
            {
                _nomadLands[i].Dispose();
            }
            
            CollectionPool<List<NomadLand>, NomadLand>.Release(_nomadLands);
            CollectionPool<List<NomadLandPart>, NomadLandPart>.Release(_nomadLandParts);
            CollectionPool<List<Point>, Point>.Release(_nomadLandLocations);
            CollectionPool<List<Building>, Building>.Release(_fences);
            CollectionPool<List<HolidayEmpowerPlugin>, HolidayEmpowerPlugin>.Release(_orphanHolidayEmpowerPlugins);
        }
    }
}
