/*
 * At the start of every night, applies a configured buff to all camp units, the units of boreal
 * camps and the castle towers. The buff model is resolved once in the constructor and wrapped in a
 * single PerkBuffData. That same object is passed to every target on every night. Registration for
 * NightStarted happens in the constructor and is removed in Disposed.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System.Collections.Generic;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
	public class WorldFirstBloodPlugin : BaseEntity, IPlugin, IMissionEventConsumer<NightStartedEventArgs>
	{
		private readonly MissionMessenger _missionMessenger;
		private readonly IMissionDataManager _missionDataManager;
		private readonly CastleService _castleService;
		private readonly WarriorService _warriorService;
		private readonly PerkBuffData _buffDataToAdd;

		public WorldFirstBloodPlugin(
			PluginModel pluginModel,
			MissionMessenger missionMessenger,
			IGameDataManager gameDataManager,
			IMissionDataManager missionDataManager,
			CastleService castleService,
			WarriorService warriorService)
		{
			_missionMessenger = missionMessenger;
			_missionDataManager = missionDataManager;
			_castleService = castleService;
			_warriorService = warriorService;

			var buffCode = pluginModel.Settings["BuffCodeToAdd"];
			var buffModel = gameDataManager.Buffs.GetItem(buffCode);

			// Built once, so every AddBuff call across all nights receives this same instance.
			_buffDataToAdd = new PerkBuffData(buffModel);

			missionMessenger.Register(MissionEvent.NightStarted, this);
		}

		/// <summary>
		/// The event arguments are not read; only the fact that a night began matters.
		/// </summary>
		public void Consume(NightStartedEventArgs eventArgs)
		{
			foreach (var kve in _missionDataManager.Camps)
			{
				var camp = kve.Value;

				// AddBuffToCampUnits
				foreach (var campUnit in camp.Units)
				{
					campUnit.AddBuff(_buffDataToAdd);
				}
			}

			// AddBuffToWorldEntities
			foreach (var kve in _warriorService.BorealCamps)
			{
				var campUnit = kve.Value.Unit;
				campUnit.AddBuff(_buffDataToAdd);
			}

			foreach (var tower in _castleService.Towers)
			{
				tower.AddBuff(_buffDataToAdd);
			}
		}

		protected override void Disposed()
		{
			base.Disposed();
			_missionMessenger.Remove(MissionEvent.NightStarted, this);
		}
	}
}
