/*
 * Holds boreal camps and units by tile, answers camp lookups from the mission data, reserves tiles
 * for new camps, and defers disposal of failing units. After Start registers the service,
 * DisposeOnError requests queue units, and each DestroyTick kills or disposes them in one batch.
 * On disposal it disposes every caravan unit and camp in the mission data.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Services
{
	public class WarriorService : BaseEntity, 
		IMissionEventConsumer<RequestDisposeOnErrorEventArgs>,
		IMissionEventConsumer<DisposeTickEventArgs>
	{
		public Dictionary<Common.Point, IBorealCamp> BorealCamps { get; }
		public Dictionary<Common.Point, IBorealUnit> BorealUnits => _borealUnits;
		
		private readonly List<Interfaces.IAliveEntity> _unitsToDestroyOnError = new List<Interfaces.IAliveEntity>();
		
		private readonly MissionMessenger _missionMessenger;
		private readonly IMissionDataManager _missionDataManager;
		private readonly Dictionary<Common.Point, IBorealUnit> _borealUnits;
		
		public HashSet<Common.Point> ReservedCampLocations { get; } = new HashSet<Common.Point>();
		
		public WarriorService(MissionMessenger missionMessenger, IMissionDataManager missionDataManager)
		{
			_missionMessenger = missionMessenger;
			_missionDataManager = missionDataManager;
			BorealCamps = new Dictionary<Common.Point, IBorealCamp>();
			_borealUnits = new Dictionary<Common.Point, IBorealUnit>();
		}
		
		public void Start()
		{
			_missionMessenger.Register<RequestDisposeOnErrorEventArgs>(MissionEvent.DisposeOnError, this);
			_missionMessenger.Register<DisposeTickEventArgs>(MissionEvent.DestroyTick, this);
		}

		public bool TryGetBorealUnitByLocation(Common.Point location, out IBorealUnit borealUnit)
		{
			return _borealUnits.TryGetValue(location, out borealUnit);
		}
		
		public IWarriorCamp GetCampByLocation(Common.Point location)
		{
			// Scans all camps and returns null when no camp sits on the tile. CampExists runs the
			// same test but returns a bool.
			return _missionDataManager.Camps.Values.FirstOrDefault(x => x.Location == location);
		}
		
		public bool CampExists(Common.Point location)
		{
			return _missionDataManager.Camps.Values.Any(x => x.Location == location);
		}

		public void Consume(RequestDisposeOnErrorEventArgs eventArgs)
		{
			// Units that are IOrxUnit are never queued here.
			if (!(eventArgs.Unit is Interfaces.IOrxUnit))
			{
				_unitsToDestroyOnError.Add(eventArgs.Unit);
			}
		}

		public void Consume(DisposeTickEventArgs eventArgs)
		{
			foreach (var unit in _unitsToDestroyOnError)
			{
				// Restorable units that can be restored are killed with false instead of being
				// disposed; every other unit is disposed.
				if (unit is Interfaces.IRestorable { CanBeRestored: true })
				{
					unit.Kill(false);
				}
				else
				{
					unit.Dispose();
				}
			}
			
			// Clearing after the loop means each queued unit is handled in only one tick.
			_unitsToDestroyOnError.Clear();
		}

		protected override void Disposed()
		{
			base.Disposed();

			foreach (var caravanUnit in _missionDataManager.CaravanUnits)
			{
				caravanUnit.Dispose();
			}
			
			foreach (var warriorCamp in _missionDataManager.Camps.Values)
			{
				warriorCamp.Dispose();
			}
		}

		public bool TryReserveLocationForCamp(Common.Point location)
		{
			// HashSet.Add returns false when the tile is already reserved, so only one caller
			// holds it until TryReleaseLocationForCamp removes it.
			return ReservedCampLocations.Add(location);
		}
		
		public bool TryReleaseLocationForCamp(Common.Point location)
		{
			return ReservedCampLocations.Remove(location);
		}
		
	}
}
