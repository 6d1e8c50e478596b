/*
 * Ties the castle containing this castle part to the voidwalker observer, as a provider that
 * converts a percentage of tower attributes. The castle becomes known either at construction or
 * from the first CastleAdded event that covers the part's location. The plugin then subscribes to
 * the castle's events, blocks its attack and the observer's perk, and registers with the observer.
 * Destruction and restoration remove and re-register the provider, and tower or perk changes ask
 * the observer to reset its cache. A castle union moves all of this to the merged castle.
 */
using System;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
	public class BastionVoidwalkerPlugin : BaseEntity, IPlugin, IDisposable, IMissionEventConsumer<CastleAddedEventArgs>, IOnMissionCastlesUnitedConsumer, IVoidwalkerProvider
	{
		private const string PercentOfConvertedTowerAttributeSettingsKey = "PercentOfConvertedTowerAttribute";
		private readonly MissionMessenger _missionMessenger;
		private readonly VoidwalkerObserver _voidwalkerObserver;
		private readonly float _percentOfConvertedTowerAttribute;
		private readonly Point _location;
		private Castle _castle;
		/// <summary>
		/// Null until a castle is bound, and null again after ClearCastle.
		/// </summary>
		public IEntityToCombine EntityToCombine => _castle;
		public float Percentage => _percentOfConvertedTowerAttribute;
		public BastionVoidwalkerPlugin(PluginModel pluginModel,
			IBuilding entity,
			MissionMessenger missionMessenger,
			VoidwalkerObserver voidwalkerObserver)
		{
			_missionMessenger = missionMessenger;
			_voidwalkerObserver = voidwalkerObserver;
			var castlePart = (CastlePart)entity;
			_location = castlePart.Location;
			// The setting is a whole percent, so "25" becomes 0.25.
			_percentOfConvertedTowerAttribute = int.Parse(pluginModel.Settings[PercentOfConvertedTowerAttributeSettingsKey]) / 100f;
			if (castlePart.Structure != null)
				SetCastle(castlePart.Structure);
			else
				missionMessenger.Register(MissionEvent.CastleAdded, this);
			missionMessenger.Register(this);
		}
		public void Consume(CastleAddedEventArgs eventArgs)
		{
			var castle = eventArgs.Castle;
			if (castle.Locations.Contains(_location))
			{
				SetCastle(castle);
				_missionMessenger.Remove(MissionEvent.CastleAdded, this);
			}
		}
		public void OnMissionCastlesUnited(Castle newCastle, Guid[] castleIds)
		{
			if (newCastle.Locations.Contains(_location))
			{
				// Unhooks the old castle and leaves the observer before binding the merged castle,
				// so no handler or registration stays on the old one.
				ClearCastle();
				SetCastle(newCastle);
			}
		}
		private void OnCastleRestored(object sender, EventArgs e)
		{
			_voidwalkerObserver.Register(this);
		}
		private void OnCastleDestroyed(object sender, EventArgs e)
		{
			_voidwalkerObserver.Remove(this);
		}
		private void OnCastleAllTowersReplaced(object sender, EventArgs e)
		{
			_voidwalkerObserver.RequestCacheReset();
		}
		private void OnCastlePerksChanged(object sender, EventArgs e)
		{
			_voidwalkerObserver.RequestCacheReset();
		}
		private void SetCastle(Castle castle)
		{
			_castle = castle;
			_castle.OnRestored += OnCastleRestored;
			_castle.OnDestroyed += OnCastleDestroyed;
			_castle.OnAllTowersReplaced += OnCastleAllTowersReplaced;
			_castle.OnPerksChanged += OnCastlePerksChanged;
			castle.BlockAttack(AttackBlockerType.Voidwalker);
			castle.BlockPerk(_voidwalkerObserver.PerkCode);
			_voidwalkerObserver.Register(this);
		}
		private void ClearCastle()
		{
			if (_castle != null)
			{
				_castle.OnRestored -= OnCastleRestored;
				_castle.OnDestroyed -= OnCastleDestroyed;
				_castle.OnAllTowersReplaced -= OnCastleAllTowersReplaced;
				_castle.OnPerksChanged -= OnCastlePerksChanged;
				_voidwalkerObserver.Remove(this);
				_castle = null;
			}
		}
		protected override void Disposed()
		{
			base.Disposed();
			// A null castle means the CastleAdded registration is still active, so it is dropped
			// here.
			if (_castle == null)
				_missionMessenger.Remove(MissionEvent.CastleAdded, this);
			ClearCastle();
			_missionMessenger.Remove(this);
		}
	}
}
