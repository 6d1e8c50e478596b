/*
 * On each CastleAdded event, picks one random hand card whose card data has castles. It tries to
 * upgrade that card and lowers its mission price by the configured amount. The plugin registers
 * for the event at construction and removes itself on disposal.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.EventArguments;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class LibraryPlugin : BaseEntity, IPlugin, IMissionEventConsumer<CastleAddedEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;
        /// <summary>
        /// Applied negated as a price modifier, so a setting of 2 adds -2.
        /// </summary>
        private readonly int _castleCardPriceReduce;

        public PluginType PluginType => PluginType.Library;

        public LibraryPlugin(
            PluginModel pluginModel,
            MissionMessenger missionMessenger,
            IMissionDataManager missionDataManager)
        {
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;

            _castleCardPriceReduce = int.Parse(pluginModel.Settings["CastleCardPriceReduce"]);
            _missionMessenger.Register(MissionEvent.CastleAdded, this);
        }

        public void Consume(CastleAddedEventArgs eventArgs)
        {
            var castleCards = new HashSet<MissionCard>();

            foreach (var cardId in _missionDataManager.HandCards)
            {
                // Hand ids with no entry in MissionCards are skipped through TryGetValue instead
                // of throwing.
                if (_missionDataManager.MissionCards.TryGetValue(cardId, out var missionCard) && missionCard.CardData.HasCastles)
                    castleCards.Add(missionCard);
            }

            // With no castle cards in hand, the event changes nothing.
            if (castleCards.Count > 0)
            {
                var card = castleCards.GetRandomElement(RandomHelper.TrueRnd);
                if (card != null)
                {
                    // TryUpgrade's result is ignored, so the price reduction is applied whether or
                    // not the upgrade happened.
                    card.TryUpgrade();
                    card.AddMissionPriceModifier(-_castleCardPriceReduce);
                }
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.Remove(MissionEvent.CastleAdded, this);
        }
    }
}
