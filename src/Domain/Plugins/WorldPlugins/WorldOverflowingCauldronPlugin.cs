/*
 * Turns burned gold into a growing flat damage bonus delivered as a mission perk. Each GoldBurned
 * event adds to a running total. Every full threshold of burned gold adds a fixed damage
 * increment, and the remainder carries over to later events. Whenever the bonus grows, a fresh
 * perk holding the whole accumulated damage is built. The first such perk is added; each later one
 * replaces the previous perk. Disposed unregisters from GoldBurned.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
    public class WorldOverflowingCauldronPlugin : BaseEntity, IPlugin, IMissionEventConsumer<GoldBurnedEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IPerkService _perkService;
        private readonly int _burnedGoldAmountToIncreaseDamage;
        private readonly int _increaseDamageAmount;
        private readonly PerkTemplateModel _perkTemplate;

        private int _burnedGold;
        private float _accumulatedDamage;
        /// <summary>
        /// Last perk handed to the perk service; null until the first threshold is crossed, then
        /// used to choose between adding and replacing.
        /// </summary>
        private Perk _currentPerk;

        public WorldOverflowingCauldronPlugin(PluginModel pluginModel, IGameDataManager gameDataManager, 
            MissionMessenger missionMessenger, IPerkService perkService)
        {
            _missionMessenger = missionMessenger;
            _perkService = perkService;

            _burnedGoldAmountToIncreaseDamage = int.Parse(pluginModel.Settings["BurnedGoldAmountToIncreaseDamage"]);
            _increaseDamageAmount = int.Parse(pluginModel.Settings["IncreaseDamageAmount"]);
            string perkTemplateCode = pluginModel.Settings["PerkTemplate"];
            _perkTemplate = gameDataManager.PerkTemplates.GetItem(perkTemplateCode);

            missionMessenger.Register(MissionEvent.GoldBurned, this);
        }

        public void Consume(GoldBurnedEventArgs eventArgs)
        {
            _burnedGold += eventArgs.BurnedGold;

            // Integer division: a threshold of 100 and a total of 250 give a multiplier of 2,
            // leaving 50 for later. With an increment of 3, the bonus grows by 6.
            int multiplier = _burnedGold / _burnedGoldAmountToIncreaseDamage;

            if (multiplier > 0)
            {
                //Remove the amount that is taken into account through the multiplier, in order to have the left overs remain
                _burnedGold -= _burnedGoldAmountToIncreaseDamage * multiplier;

                _accumulatedDamage += _increaseDamageAmount * multiplier;

                AddPerk();
            }
        }

        private void AddPerk()
        {
            // The perk carries the total bonus so far rather than the latest increment, which is
            // why the old perk is replaced instead of stacked.
            AttributeUpgradeModel attributeUpgradeModel = new()
            {
                AttributeCode = AttributeEnum.Damage,
                AddFlat = _accumulatedDamage
            };

            var newPerk = new Perk(_perkTemplate.Code, _perkTemplate, new[] { attributeUpgradeModel });

            if (_currentPerk == null)
            {
                _perkService.AddMissionPerk(newPerk);
            }
            else
            {
                _perkService.ReplaceMissionPerk(_currentPerk, newPerk);
            }

            _currentPerk = newPerk;
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.Remove(MissionEvent.GoldBurned, this);
        }
    }
}
