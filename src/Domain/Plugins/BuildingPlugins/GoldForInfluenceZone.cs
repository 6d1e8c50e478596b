/*
 * Pays gold for each tile of the influence zone containing the building, and pays each tile only
 * once while the zone grows. The plugin checks at construction and on every influence-zone update.
 * The first check that finds a zone creates a gold generator at the building. Later checks add
 * newly paid gold to that same generator. Nothing is paid while the location has no zone.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class GoldForInfluenceZone : BaseEntity, IPlugin
    {
        private readonly IMissionDataManager _missionDataManager;
        private readonly MissionMessenger _missionMessenger;
        private readonly GoldService _goldService;
        private readonly int _goldPerZoneTile;
        private readonly Point _location;
        /// <summary>
        /// Every point already paid for. Points that later leave the zone stay recorded, so they
        /// are not paid again if they return.
        /// </summary>
        private readonly HashSet<Point> _usedZonePoints = new HashSet<Point>();
        private GoldGenerator _goldGenerator;
        public PluginType PluginType => PluginType.GoldForInfluenceZone;

        public GoldForInfluenceZone(PluginModel pluginModel,
            Point location,
            IMissionDataManager missionDataManager,
            MissionMessenger missionMessenger,
            GoldService goldService)
        {
            _missionDataManager = missionDataManager;
            _missionMessenger = missionMessenger;
            _goldService = goldService;
            _location = location;
            _goldPerZoneTile = int.Parse(pluginModel.Settings["GoldForTile"]);
            
            _missionMessenger.OnInfluenceZoneUpdated += ZoneChanged;
            TryGoldCreate();
        }

        private void ZoneChanged(object sender, System.EventArgs e)
        {
            TryGoldCreate();
        }
        
        private void TryGoldCreate()
        {
            var zone = _missionDataManager.InfluenceZones.GetZoneByLocation(_location);
            if (zone == null)
            {
                return;
            }

            // For example, a zone of 10 points with 6 already paid leaves 4 new points; at 5 gold
            // per tile that is 20 gold.
            var closedPoints = zone.Except(_usedZonePoints).ToArray();
            var gold = closedPoints.Length * _goldPerZoneTile;
            // The generator is created on the first call that finds a zone, even if the amount is
            // zero; every later call, including zero-gold ones, tops it up.
            if (_goldGenerator == null)
            {
                _goldGenerator = _goldService.CreateGoldGenerator(gold, _location);
            }
            else
            {
                _goldGenerator.AddGoldLeft(gold);
            }
            
            // Points are recorded only after payment, so each update pays just the difference from
            // the previous one.
            _usedZonePoints.UnionWith(closedPoints);
        }
        
        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.OnInfluenceZoneUpdated -= ZoneChanged;
        }
    }
}
