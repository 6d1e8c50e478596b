/*
 * Gives the castle that contains this building a revenge buff that carries the building, a damage
 * percentage and the positions of the castle's towers at the time of buffing. The plugin listens
 * to CastleAdded for its whole life and also to castle unions. It buffs any announced castle whose
 * parts include the building's location. The last buffed castle is remembered, so a repeated
 * announcement of that same castle adds no second buff.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Orx.Core.Domain.Buffs.Data;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine;
namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
	public class BastionRevengePlugin : BaseEntity, IPlugin, IDisposable, IMissionEventConsumer<CastleAddedEventArgs>, IOnMissionCastlesUnitedConsumer
	{
		private static BuffModel _buffModel;
		private readonly ITileBuilding _building;
		private readonly MissionMessenger _missionMessenger;
		private readonly float _percentOfDamage;
		/// <summary>
		/// Holds the castle that received the buff most recently. Only an immediately repeated
		/// castle is skipped, so a different castle gets its own buff.
		/// </summary>
		private Castle _buffedCastle;
		public PluginType PluginType => PluginType.BastionRevenge;
		public BastionRevengePlugin(PluginModel pluginModel,
			ITileBuilding building,
			MissionMessenger missionMessenger,
			IGameDataManager gameDataManager)
		{
			_building = building;
			_missionMessenger = missionMessenger;
			_percentOfDamage = float.Parse(pluginModel.Settings["PercentOfDamage"], CultureInfo.InvariantCulture);
			var buffCode = pluginModel.Settings["BuffCode"];
			_buffModel = _buffModel ?? gameDataManager.Buffs.GetItem(buffCode);
			// A part already inside a castle gets the buff now, as the castle's CastleAdded was sent
			// before this registration takes effect.
			if (building is CastlePart { Structure: { } castle })
				AddBuff(castle);
			missionMessenger.Register(MissionEvent.CastleAdded, this);
			missionMessenger.Register(this);
		}
		public void Consume(CastleAddedEventArgs eventArgs)
		{
			var castle = eventArgs.Castle;
			if (castle.CastleParts.Any(x => x.Location == _building.Location))
				AddBuff(castle);
		}
		public void OnMissionCastlesUnited(Castle newCastle, Guid[] castleIds)
		{
			if (newCastle.CastleParts.Any(x => x.Location == _building.Location))
				AddBuff(newCastle);
		}
		private void AddBuff(Castle castle)
		{
			// A start castle is announced again once the mission's views are up; it keeps one buff.
			if (castle == _buffedCastle)
				return;
			_buffedCastle = castle;
			// Takes a snapshot of the tower positions when the buff is made. The set drops
			// duplicate positions, and towers added later are not put into it.
			var towerPositions = new HashSet<Vector2>();
			foreach (var tower in castle.Towers)
			{
				towerPositions.Add(tower.Position);
			}
			var buffData = new BastionRevengeBuffData(_buffModel,
				_building,
				castle,
				_percentOfDamage,
				towerPositions);
			castle.AddBuff(buffData);
		}
		protected override void Disposed()
		{
			base.Disposed();
			// CastleAdded is never removed before this point, so it is removed here along with the
			// general registration.
			_missionMessenger.Remove(MissionEvent.CastleAdded, this);
			_missionMessenger.Remove(this);
		}
	}
}
