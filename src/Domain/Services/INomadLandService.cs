/*
 * Tracks nomad lands together with their tiles, parts, fence buildings and holiday empower plugins
 * that have no owner. Lands can be looked up by grid point in a try form or a direct form, and
 * fences and orphan plugins can be added. The service is disposable, so its owner must dispose it.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Plugins.BuildingPlugins;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public interface INomadLandService : IDisposable
    {
        List<Point> NomadLandTiles { get; }
        List<NomadLand> NomadLands { get; }
        List<NomadLandPart> NomadLandParts { get; }
        List<Building> Fences { get; }
        List<HolidayEmpowerPlugin> OrphanHolidayEmpowerPlugins { get; }
        bool TryGetNomadLandByLocation(Point location, out NomadLand nomadLand);
        NomadLand GetNomadLandByLocation(Point location);
        void AddFences(List<ITileBuilding> newBuildings);
        void AddOrphanHolidayEmpowerPlugin(HolidayEmpowerPlugin holidayEmpowerPlugin);
    }
}
