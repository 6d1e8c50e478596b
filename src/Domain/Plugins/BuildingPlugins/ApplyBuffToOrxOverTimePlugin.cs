/*
 * A building plugin that adds a configured buff to every orx each time a cooldown runs out, but
 * only at night and while its building stands. Day and night events and the building's destroyed
 * and restored events switch the active flag. Activation restarts the timer, each timer reset
 * publishes a cooldown counter for the building, and deactivation publishes that counter's
 * removal. Playing a rune card buffs all orxes at once. A static mission status describes the
 * effect while the building stands, and disposal removes the status and every subscription.
 */
using System;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.LocalizationData;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class ApplyBuffToOrxOverTimePlugin : BaseEntity, IPluginWithUpdate, IMissionEventConsumer<DayStartedEventArgs>, IMissionEventConsumer<NightStartedEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly StatusObserver _statusObserver;
        private readonly DayNightService _dayNightService;
        private readonly IMissionDataManager _missionDataManager;
        private readonly GameData.IGameDataManager _gameDataManager;
        private readonly ITileBuilding _building;
        private readonly string _buffCode;
        private readonly string _statusCode;
        private readonly string _statusDescription;
        private readonly int _cooldownSeconds;
        private bool _isActive;
        /// <summary>
        /// Destruction is tracked apart from _isActive, so that a NightStarted event does not
        /// reactivate a destroyed building.
        /// </summary>
        private bool _isBuildingDestroyed;
        /// <summary>
        /// Seconds left before the next buff, counted down by deltaTime scaled by game speed.
        /// </summary>
        private float _timeTillAddBuff;

        public ApplyBuffToOrxOverTimePlugin(PluginModel pluginModel, ITileBuilding building, MissionMessenger missionMessenger,
            StatusObserver statusObserver, DayNightService dayNightService, IMissionDataManager missionDataManager,
            GameData.IGameDataManager gameDataManager)
        {
            _missionMessenger = missionMessenger;
            _statusObserver = statusObserver;
            _dayNightService = dayNightService;
            _missionDataManager = missionDataManager;
            _gameDataManager = gameDataManager;
            _building = building;
            _buffCode = pluginModel.Settings["BuffCode"];
            _statusCode = pluginModel.Settings["StatusCode"];
            // CooldownSeconds is read with int.Parse, so a value that is not an integer throws
            // here.
            _cooldownSeconds = int.Parse(pluginModel.Settings["CooldownSeconds"]);
            _statusDescription = GetStatusDescription(_statusCode, _buffCode, _cooldownSeconds, gameDataManager);

            // The plugin can be created during the night, so it starts counting now instead of
            // waiting for the next NightStarted event.
            if (_dayNightService.IsNight)
            {
                ActivatePlugin();
            }

            AddMissionStatus();


            building.OnDestroyed += OnBuildingDestroyed;
            building.OnRestored += OnBuildingRestored;
            missionMessenger.OnCardPlayed += OnMissionCardPlayed;
            
            missionMessenger.Register<DayStartedEventArgs>(MissionEvent.DayStarted, this);
            missionMessenger.Register<NightStartedEventArgs>(MissionEvent.NightStarted, this);
        }

        public void OnUpdate(float gameSpeed, float deltaTime)
        {
            if (!_isActive)
            {
                return;
            }

            // The buff fires on the first update after the timer drops below zero, not exactly at
            // zero. Each update either applies the buff or counts down, never both. Example: with
            // a cooldown of 10 and game speed 1, it fires on the first update after more than 10
            // seconds have passed.
            if (_timeTillAddBuff < 0)
            {
                ApplyBuffToOrxes();
            }
            else
            {
                _timeTillAddBuff -= gameSpeed * deltaTime;
            }
        }

        public void Consume(NightStartedEventArgs eventArgs)
        {
            // A destroyed building stays inactive through the night. OnBuildingRestored activates
            // it later if night has not ended.
            if (!_isBuildingDestroyed)
            {
                ActivatePlugin();
            }
        }

        public void Consume(DayStartedEventArgs eventArgs)
        {
            // Removal of the counter is published even if the plugin was already inactive.
            DeactivatePlugin();
        }

        private void OnBuildingDestroyed(object sender, EventArgs e)
        {
            _isBuildingDestroyed = true;
            DeactivatePlugin();
            RemoveMissionStatus();
        }

        private void OnBuildingRestored(object sender, EventArgs e)
        {
            // Restoring clears the flag before the night check, so a restore during the day only
            // brings back the status, and the next NightStarted event activates the plugin.
            _isBuildingDestroyed = false;
            if (_dayNightService.IsNight)
            {
                ActivatePlugin();
            }

            AddMissionStatus();
        }

        private void OnMissionCardPlayed(object sender, CardPlayedEventArgs eventArgs)
        {
            // Rune cards buff regardless of day, night or active state while the building stands,
            // and reset the visible countdown.
            if (eventArgs.MissionCard.CardData.CardType == CardType.Rune && !_isBuildingDestroyed)
            {
                ApplyBuffToOrxes();
            }
        }

        private void ApplyBuffToOrxes()
        {
            foreach (var orx in _missionDataManager.Orx)
            {
                orx.Value.AddBuff(new PerkBuffData(_buffCode, _gameDataManager));
            }

            // Every application, whether from the timer or from a rune card, restarts the
            // countdown from the full cooldown.
            ResetTimer();
        }

        private void ActivatePlugin()
        {
            _isActive = true;
            ResetTimer();
        }

        private void DeactivatePlugin()
        {
            _isActive = false;
            _missionMessenger.Invoke(new BuildingCooldownCounterRemovedEventArgs(_building.Id));
        }

        private void ResetTimer()
        {
            _timeTillAddBuff = _cooldownSeconds;
            _missionMessenger.Invoke(new BuildingCooldownCounterCreatedEventArgs(_building.Id, _building.Location, _cooldownSeconds, null));
        }

        private void AddMissionStatus()
        {
            _statusObserver.AddStaticStatus(_statusCode, 1, _statusDescription);
        }

        private void RemoveMissionStatus()
        {
            _statusObserver.RemoveMissionStatus(_statusCode, 1);
        }

        /// <summary>
        /// Formats the translated status text with two arguments: {0} is the buff's DeactivateInSec
        /// and {1} is the cooldown in seconds.
        /// </summary>
        private string GetStatusDescription(string statusCode, string buffCode, int cooldownSeconds, GameData.IGameDataManager gameDataManager)
        {
            BuffModel buffModel = gameDataManager.Buffs.GetItem(buffCode);
            object[] args = {buffModel.DeactivateInSec, cooldownSeconds};

            StatusModel statusModel = gameDataManager.Statuses.GetItem(statusCode);
            string description = LocalizationDataManager.Translate(statusModel.DescriptionTranslation);
            return string.Format(description, args);
        }

        protected override void Disposed()
        {
            base.Disposed();
            _statusObserver?.RemoveMissionStatus(_statusCode);
            _building.OnDestroyed -= OnBuildingDestroyed;
            _building.OnRestored -= OnBuildingRestored;
            _missionMessenger.OnCardPlayed -= OnMissionCardPlayed;
            _missionMessenger.Remove(MissionEvent.DayStarted, this);
            _missionMessenger.Remove(MissionEvent.NightStarted, this);
        }
    }
}
