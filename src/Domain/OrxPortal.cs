/*
 * A portal that keeps its location reserved until the first wave part is unfogged, then spawns its
 * units there once and frees the location.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain
{
    public class OrxPortal : BaseEntity
    {
        public Point Location { get; }

        public event Action OnPortalActivated;

        private readonly MissionMessenger _missionMessenger;
        private readonly ReserveLocationService _reserveLocationService;
        private readonly OrxService _orxService;
        private readonly string _spawnUnitCode;
        private readonly int _numberOfSpawnedUnits;

        public OrxPortal(Point location, string spawnUnitCode, int numberOfSpawnedUnits, ReserveLocationService reserveLocationService, MissionMessenger missionMessenger, OrxService orxService)
        {
            _reserveLocationService = reserveLocationService;
            _missionMessenger = missionMessenger;
            _orxService = orxService;
            _spawnUnitCode = spawnUnitCode;
            _numberOfSpawnedUnits = numberOfSpawnedUnits;
            Location = location;

            // Construction subscribes, reserves the location and announces the spawn through the
            // messenger, in that order.
            _missionMessenger.OnWavePartUnfogged += OnWavePartUnfogged;
            _reserveLocationService.ReserveLocation(location);
            _missionMessenger.Invoke(new OrxPortalSpawnedEventArgs(this));
        }

        private void OnWavePartUnfogged(object sender, EventArgs e)
        {
            Activate();
        }
        
        private void Activate()
        {
            // Spawns the configured number of units of the given code at the portal location. It
            // then releases the reservation and unsubscribes, so later unfog events do not
            // activate it again; OnPortalActivated is raised last.
            _orxService.SpawnOnCurse(_spawnUnitCode, _numberOfSpawnedUnits, Location);
            _reserveLocationService.ReleaseLocation(Location);
            _missionMessenger.OnWavePartUnfogged -= OnWavePartUnfogged;
            OnPortalActivated?.Invoke();
        }
    }
}
