/*
 * Records each registered building's location with its bonus percentage and sums the bonuses of
 * the recorded buildings inside the influence zone of a queried location.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Messengers
{
    public class TrainingCampObserver : BaseEntity
    {
        private readonly IMissionDataManager _missionDataManager;
        private Dictionary<Point, float> _items = new Dictionary<Point, float>();

        public TrainingCampObserver(IMissionDataManager missionDataManager)
        {
            _missionDataManager = missionDataManager;
        }

        public void Register(IBuilding entity, float additionalPercentage)
        {
            // Dictionary.Add throws ArgumentException if another building is already registered at
            // this location.
            _items.Add(entity.Location, additionalPercentage);
        }

        public void Remove(IBuilding entity)
        {
            _items.Remove(entity.Location);
        }

        public float GetZoneBonus(Point location)
        {
            var currentZone = _missionDataManager.InfluenceZones.GetZoneByLocation(location);
            // Buildings outside the zone add nothing; with camps of 10 and 5 inside the zone the
            // result is 15, and with none it is 0.
            return _items.Where(item => currentZone.Contains(item.Key)).Sum(item => item.Value);
        }
    }
}
