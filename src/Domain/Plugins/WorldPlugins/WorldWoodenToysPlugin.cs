/*
 * Rewards damage increases with gold, then waits out a cooldown. Outside the cooldown, each frame
 * and each card play ask DamageService whether its wooden-toys monitoring saw a damage increase.
 * If it did, gold is added, the cooldown starts and monitoring is switched off until the cooldown
 * ends. The plugin registers itself as the mission's cooldown provider so others can read
 * CooldownSec and TimeLeft. Disposed clears that registration and the card subscription.
 */
using System.Globalization;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
    public class WorldWoodenToysPlugin : BaseEntity, IPluginWithUpdate, ICooldownProvider
    {
        private readonly DamageService _damageService;
        private readonly GoldService _goldService;
        private readonly IMissionDataManager _missionDataManager;
        private readonly MissionMessenger _missionMessenger;
        private readonly int _goldToAdd;
        private readonly float _cooldownSec;

        private GoldGenerator _goldGenerator;
        /// <summary>
        /// Zero at start, so checking begins on the first frame; after each reward it counts down
        /// in game-scaled seconds.
        /// </summary>
        private float _timeLeft;

        public float CooldownSec => _cooldownSec;
        public float TimeLeft => _timeLeft;

        public WorldWoodenToysPlugin(PluginModel pluginModel, DamageService damageService, GoldService goldService,
            IMissionDataManager missionDataManager, MissionMessenger missionMessenger)
        {
            _damageService = damageService;
            _goldService = goldService;
            _missionDataManager = missionDataManager;
            _missionMessenger = missionMessenger;

            _goldToAdd = int.Parse(pluginModel.Settings["GoldAmount"]);
            _cooldownSec = float.Parse(pluginModel.Settings["CooldownSec"], CultureInfo.InvariantCulture);

            _damageService.ActivateWoodenToysMonitoring();
            _missionDataManager.WoodenToysCooldownProvider = this;
            missionMessenger.OnCardPlayed += OnCardPlayed;
        }

        public void OnUpdate(float gameSpeed, float deltaTime)
        {
            if (_timeLeft > 0f)
            {
                _timeLeft -= gameSpeed * deltaTime;

                // Monitoring resumes on the frame the cooldown ends, but the next check waits for
                // a later frame or a card play.
                if (_timeLeft <= 0f)
                {
                    _damageService.ActivateWoodenToysMonitoring();
                }
            }
            else
            {
                CheckDamageIncreased();
            }
        }

        private void OnCardPlayed(object sender, EventArguments.CardPlayedEventArgs e)
        {
            CheckDamageIncreased();
        }

        private void CheckDamageIncreased()
        {
            if (_damageService.WoodenToysDamageIncreased)
            {
                AddGold();
                _timeLeft = _cooldownSec;
                _damageService.DeactivateWoodenToysMonitoring();
            }
        }

        private void AddGold()
        {
            // One generator is reused: the first reward creates it at the map center, and later
            // rewards top it up.
            if (_goldGenerator != null)
            {
                _goldGenerator.AddGoldLeft(_goldToAdd);
            }
            else
            {
                _goldGenerator = _goldService.CreateGoldGenerator(_goldToAdd, Common.Point.Center);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionDataManager.WoodenToysCooldownProvider = null;
            _missionMessenger.OnCardPlayed -= OnCardPlayed;
        }
    }
}
