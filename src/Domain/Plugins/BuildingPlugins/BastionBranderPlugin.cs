/*
 * Brands the castle that contains this castle part by blocking the castle's attack with the
 * Brander blocker and adding a buff that deals health-based damage. If the part already belongs to
 * a castle, the effect is applied at once. Otherwise the plugin waits for a CastleAdded event
 * whose castle covers its location, applies the effect and then unregisters from that event. A
 * castle union applies the effect again to the merged castle.
 */
using System;
using System.Globalization;
using System.Linq;
using Orx.Core.Domain.Buffs.Data;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
	public class BastionBranderPlugin : BaseEntity, IPlugin, IDisposable, IMissionEventConsumer<CastleAddedEventArgs>, IOnMissionCastlesUnitedConsumer
	{
		/// <summary>
		/// Shared by every instance: only the first construction that finds it null looks the buff
		/// up, and later instances reuse that model.
		/// </summary>
		private static BuffModel _buffModel;
		private readonly MissionMessenger _missionMessenger;
		private readonly CastlePart _castlePart;
		private readonly float _healthBasedDamagePercentage;
		public PluginType PluginType => PluginType.BastionBrander;
		public BastionBranderPlugin(PluginModel pluginModel,
			ITileBuilding building,
			MissionMessenger missionMessenger,
			IGameDataManager gameDataManager)
		{
			_missionMessenger = missionMessenger;
			_castlePart = (CastlePart)building;
			var buffCode = pluginModel.Settings["BuffCode"];
			_buffModel = _buffModel ?? gameDataManager.Buffs.GetItem(buffCode);
			// Parsed with the invariant culture, so the decimal separator is always '.', and "0.5"
			// gives 0.5.
			_healthBasedDamagePercentage = float.Parse(pluginModel.Settings["HealthBasedDamagePercentage"], CultureInfo.InvariantCulture);
			if (_castlePart.Structure != null)
				ApplyBranderEffect(_castlePart.Structure);
			else
				missionMessenger.Register(MissionEvent.CastleAdded, this);
			missionMessenger.Register(this);
		}
		public void Consume(CastleAddedEventArgs eventArgs)
		{
			var castle = eventArgs.Castle;
			if (castle.CastleParts.Any(x => x.Location == _castlePart.Location))
			{
				ApplyBranderEffect(castle);
				_missionMessenger.Remove(MissionEvent.CastleAdded, this);
			}
		}
		public void OnMissionCastlesUnited(Castle newCastle, Guid[] castleIds)
		{
			if (newCastle.CastleParts.Any(x => x.Location == _castlePart.Location))
				ApplyBranderEffect(newCastle);
		}
		private void ApplyBranderEffect(Castle castle)
		{
			castle.BlockAttack(AttackBlockerType.Brander);
			castle.AddBuff(new BastionBranderBuffData(_buffModel, castle, _healthBasedDamagePercentage));
		}
		protected override void Disposed()
		{
			base.Disposed();
			_missionMessenger.Remove(this);
		}
	}
}
