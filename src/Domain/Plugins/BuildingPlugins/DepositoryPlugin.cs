/*
 * Collects silver in a CurrencyStorage for each card played, counting only cards that are not Orx
 * cards and only while the building is alive. The first card event after construction is skipped.
 * At each day start the storage is cashed out as gold, and a gold generator is placed at the
 * building when the amount is positive. The storage is announced through the messenger when the
 * plugin is constructed. Disposed detaches both the card-played and day-started handlers.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class DepositoryPlugin : BaseEntity, IPlugin, IConsumer<DayStartedEventArgs, MissionEvent>
    {
        private readonly ITileBuilding _building;
        private readonly MissionMessenger _missionMessenger;
        private readonly GoldService _goldService;
        private readonly CurrencyStorage _currencyStorage;
        private readonly int _silverPerCardPlayed;
        private bool _depositorySpawnCardPlayed;

        public PluginType PluginType => PluginType.Depository;

        public DepositoryPlugin(PluginModel pluginModel, ITileBuilding building, MissionMessenger missionMessenger, GoldService goldService)
        {
            _building = building;
            _missionMessenger = missionMessenger;
            _goldService = goldService;
            // int.Parse throws on a missing or non-integer setting, so the plugin cannot be
            // constructed without it.
            _silverPerCardPlayed = int.Parse(pluginModel.Settings["SilverPerCardPlayed"]);
            
            _currencyStorage = CreateCurrencyStorage();
            _missionMessenger.OnCardPlayed += OnCardPlayed;
            _missionMessenger.Register<DayStartedEventArgs>(MissionEvent.DayStarted, this);
        }

        public void Consume(DayStartedEventArgs eventArgs)
        {
            CashOutFromCurrencyStorage();
        }

        private void OnCardPlayed(object sender, CardPlayedEventArgs e)
        {
            // The flag swallows exactly one card event, whichever card it is, and every later
            // event is counted normally.
            if (!_depositorySpawnCardPlayed)
            {
                _depositorySpawnCardPlayed = true;
                return;
            }
            
            // Cards played while the building is not alive add nothing, and neither do Orx cards.
            if (_building.AliveState == AliveState.Alive && !e.MissionCard.CardData.IsOrxCard)
            {
                _currencyStorage.AddSilver(_silverPerCardPlayed);   
            }
        }

        private CurrencyStorage CreateCurrencyStorage()
        {
            var currencyStorage = new CurrencyStorage();
            // The messenger is told about the storage before it is first used, together with the
            // building's Id and location.
            _missionMessenger.CurrencyStorageAdded(currencyStorage, _building.Id, _building.Location);
            return currencyStorage;
        }

        private void CashOutFromCurrencyStorage()
        {
            // How stored silver converts to gold is decided inside CurrencyStorage; a zero or
            // negative result creates no generator.
            var gold = _currencyStorage.CashOutGold();

            if (gold > 0)
            {
                _goldService.CreateGoldGenerator(gold, _building.Location);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.OnCardPlayed -= OnCardPlayed;
            _missionMessenger.Remove(MissionEvent.DayStarted, this);
        }
    }
}
