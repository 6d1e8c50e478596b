/*
 * Keeps influence zones as sets of tiles and finds the free spawn tiles in the zone around a
 * location. Set replaces the whole list with the caller's list, and Items returns that same list.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Environments;

namespace Orx.Core.Domain.Repositories
{
	public class InfluenceZoneRepository
	{
		private readonly IMissionDataManager _missionDataManager;
		
		public List<HashSet<Point>> Items => _influenceZones;
		
		private List<HashSet<Point>> _influenceZones = new List<HashSet<Point>>();

		public InfluenceZoneRepository(IMissionDataManager missionDataManager)
		{
			_missionDataManager = missionDataManager;
		}
		
		public void Set(List<HashSet<Point>> influenceZones)
		{
			_influenceZones = influenceZones;
		}
		
		public HashSet<Point> GetZoneByLocation(Point location)
		{
			HashSet<Point> targetInfluenceZone = null;
			// Returns the first zone that contains the location, or null if none does.
			for (var i = 0; i < _influenceZones.Count; i++)
			{
				var influenceZone = _influenceZones[i];
				if (influenceZone.Contains(location))
				{
					targetInfluenceZone = influenceZone;
					break;
				}
			}
		
			return targetInfluenceZone;
		}
		
		public HashSet<Point> GetZoneSpawnLocations(Point location)
		{
			var influenceZone = _missionDataManager.InfluenceZones.GetZoneByLocation(location);
			
			//LOGIC this case happens when Warrior spawned outside of Influence zone. It should not happen. 
			if (influenceZone == null)
			{
				return null;
			}
			
			// Works on a copy, so removing occupied tiles leaves the stored zone intact.
			var influenceZoneCopy = new HashSet<Point>(influenceZone);
			foreach (var kvp in _missionDataManager.Buildings)
			{
				influenceZoneCopy.Remove(kvp.Value.Location);
			}

			foreach (var kvp in _missionDataManager.Vaults)
			{
				influenceZoneCopy.Remove(kvp.Value.Location);
			}
			
			// Example: zone {A, B, C} with a building on B and C reserved leaves {A}. Vault tiles
			// are dropped the same way.
			influenceZoneCopy.ExceptWith(_missionDataManager.ReservedLocations.Keys);
		
			return influenceZoneCopy;
		}
	}
}
