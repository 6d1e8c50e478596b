/*
 * Groups nomad land parts into one land. It collects the locations of the given part ids, keeps
 * the fences standing on those locations, and tracks a holiday power that starts at the number of
 * distinct locations. Both collections come from Unity's CollectionPool and go back to it in
 * Disposed.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Observers;
using UnityEngine.Pool;

namespace Orx.Core.Domain {
    public class NomadLand : BaseEntity {
        private readonly HashSet<Point> _locations;
        
        private readonly List<Building> _fences;
		public int LocationsCount => _locations.Count;
		public List<Building> Fences => _fences;
		public HashSet<Point> Locations => _locations;
		private IHolidayObserver _currentHolidayObserver;
		public float HolidayPower { get; private set; }
		public ITileBuilding HolidayBuilding { get; private set; }
		public NomadLand(HashSet<Guid> partIds, List<NomadLandPart> allNomadLandParts, List<Building> fences) {
            _fences = CollectionPool<List<Building>, Building>.Get();
            _locations = CollectionPool<HashSet<Point>, Point>.Get();
			var allPartsCount = allNomadLandParts.Count;
			var partIdsCount = partIds.Count;

			// Scans from the end and stops once as many matches as there are ids have been found;
			// ids with no matching part cause a full scan.
			for (var i = allPartsCount - 1; i >= 0; i--) {
				var tile = allNomadLandParts[i];
				if(partIds.Contains(tile.Id) == false)
					continue;
				_locations.Add(tile.Location);
				if(--partIdsCount < 1)
					break;
			}

			// Counts distinct locations: five parts on five tiles give a starting power of 5.
			HolidayPower = _locations.Count;

			var fenceCount = fences.Count;
			for (var i = 0; i < fenceCount; i++) {
				var fence = fences[i];
				if(_locations.Contains(fence.Location))
					_fences.Add(fence);
			}
		}

		public void SetHolidayBuilding(ITileBuilding building, IHolidayObserver holidayObserver) {
			HolidayBuilding = building;
			_currentHolidayObserver = holidayObserver;
		}

		public void ClearHolidayBuilding() {
			HolidayBuilding = null;
			_currentHolidayObserver = null;
		}

        protected override void Disposed()
        {
            base.Disposed();
            CollectionPool<List<Building>, Building>.Release(_fences);
            CollectionPool<HashSet<Point>, Point>.Release(_locations);
        }

        /// <summary>
        /// Adding 3 to a power of 5 gives 8; the current holiday observer, if any, is asked to
        /// reset its cache.
        /// </summary>
        public void AddHolidayEmpower(int holidayEmpower) {
			HolidayPower += holidayEmpower;
			_currentHolidayObserver?.RequestCacheReset();
		}
		
		public void RemoveHolidayEmpower(int holidayEmpower) {
			HolidayPower -= holidayEmpower;
			_currentHolidayObserver?.RequestCacheReset();
		}
	}
}
