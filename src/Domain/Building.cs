/*
 * Standalone tile building with an area-effect provider block and optional trade, trading-post and
 * card-stash plugins. The plugins are attached after construction, and each setter keeps the first
 * plugin it gets. The constructor registers the building with the area-effect observer and works
 * out IsBarracks and IsHouse from the plugin types in its model. Restored and Destroyed raise the
 * area-effect activation and deactivation events, and Destroyed also publishes
 * BuildingDestroyedEventArgs on the mission messenger. Trade and trading-post queries go to the
 * plugins and return false, 0 or null when no plugin is set.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Plugins;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;

namespace Orx.Core.Domain
{
    public class Building : BaseStandaloneTileBuilding, 
                            IEntityCanTradeCard, IEntityCanStashCards, IHouseBuilding, IAreaEffectProvider, IEntityWithZoneRange, ITradingPost
    {
        public event EventHandler OnZoneRangeChanged;

        public event EventHandler<CounterArgs> OnCounterChanged;

        public event EventHandler<System.EventArgs> OnStashedCardsReturned;

        public event EventHandler OnAreaEffectActivated;
        
        public event EventHandler OnAreaEffectDeactivated;
        
        /// <summary>
        /// Subscriptions are passed straight to the area-effect block's own event instead of being
        /// stored on the building.
        /// </summary>
        public event EventHandler<LocationsChangedEventArgs> OnAreaEffectLocationsChanged
        {
            add => _areaEffectProviderBlock.OnAreaEffectChanged += value;
            remove => _areaEffectProviderBlock.OnAreaEffectChanged -= value;
        }

        private readonly MissionMessenger _missionMessenger;
        private readonly AreaEffectProviderBlock _areaEffectProviderBlock;

        private ITradePlugin _tradePlugin;
        private IBaseBuildingMediator _mediator;
        private ITradingPostPlugin _tradingPostPlugin;
        private ICardsStashPlugin _cardsStashPlugin;

        private readonly bool _isHouse;

        /// <summary>
        /// The trade properties below give defaults (false, 0 or null) until SetTradePlugin has
        /// run.
        /// </summary>
        public bool HasCounter => _tradePlugin?.HasCounter ?? false;

        public int CounterMaxValue => _tradePlugin?.CounterMaxValue ?? 0;
        
        public HashSet<Guid> StashedCards => _cardsStashPlugin?.StashedCards;

        public bool IsSkipExhaust => _tradePlugin?.IsSkipExhaust ?? false;

        public HashSet<Cell> TradingPostPathCells => _tradingPostPlugin?.TradingPostPathCells;

        public bool TradingPostIsActive => _tradingPostPlugin?.IsActive ?? false;

        /// <summary>
        /// Null unless the trading-post plugin is also a bazaar plugin.
        /// </summary>
        public int? SilverOnUnloadAmount => (_tradingPostPlugin as IBazaarPlugin)?.SilverOnUnloadAmount;

        public bool IsBarracks { get; }
        public bool IsHouse => _isHouse;

        public AreaEffect AreaEffect => _areaEffectProviderBlock.AreaEffect;

        public HashSet<Point> AreaEffectLocations => _areaEffectProviderBlock.AreaEffectLocations;

        /// <summary>
        /// The area effect counts as active only while the building is alive.
        /// </summary>
        public bool HasActiveAreaEffect => AliveState == AliveState.Alive;

        public int ZoneRange => AttributeBlock.GetAttributeValue<int>(AttributeEnum.ZoneRange);


        public Building(Point location, TileBuilding tileBuilding, bool isHidden, bool isNeutral, Element? element,
            IGameDataManager gameDataManager, ITargetObserver targetObserver, IObstacleObserver obstacleObserver, Services.MissionStatisticService missionStatisticService, IMissionDataManager missionDataManager, AreaEffectObserver areaEffectObserver, MissionMessenger missionMessenger, IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService, ItemService itemService, IBuffService buffService, IBuffFactory buffFactory, IAntiDecorationObserver antiDecorationObserver, IBuildingModel buildingModel,
            RevealObserver revealObserver, ITickObserver tickObserver, IDeathObserver deathObserver)
            : base(location, tileBuilding, isHidden, isNeutral, element, gameDataManager, targetObserver, obstacleObserver, missionStatisticService, areaEffectObserver, missionMessenger, perkService, damageForwardService, chainHitService, itemService, buffService, buffFactory, antiDecorationObserver, buildingModel, revealObserver, tickObserver, deathObserver)
        {
            _missionMessenger = missionMessenger;
            _areaEffectProviderBlock = new AreaEffectProviderBlock(this, missionDataManager, perkService, missionMessenger);

            // Each plugin code in the model is looked up in game data. If Plugins is null the
            // whole expression is null, and null == true gives false.
            IsBarracks = BuildingModel.Plugins?.Select(x => gameDataManager.Plugins.GetItem(x))
                .Any(x => x.Type == PluginType.Barracks) == true;
            
            // A building is a house when any of its plugins is of type BarracksTrigger, not
            // Barracks.
            _isHouse = BuildingModel.Plugins?.Select(x => gameDataManager.Plugins.GetItem(x))
                .Any(x => x.Type == PluginType.BarracksTrigger) == true;
            
            areaEffectObserver.RegisterProvider(this);
        }

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            // A mediator that is not a building mediator leaves _mediator null, and SetTradePlugin
            // then fails on its mediator call.
            if (mediator is IBaseBuildingMediator buildingMediator)
            {
                _mediator = buildingMediator;
            }
        }

        public void SetTradePlugin(ITradePlugin tradePlugin)
        {
            // Only the first trade plugin is kept; later calls return before subscribing again or
            // notifying the mediator a second time.
            if (_tradePlugin != null) return;
            _tradePlugin = tradePlugin;
            _tradePlugin.OnCounterChanged += _tradePlugin_OnCounterChanged;
            _mediator.TradePluginActivated();
        }

        /// <summary>
        /// The ?? keeps an already set plugin, so the first one wins here as well.
        /// </summary>
        public void SetTradingPostPlugin(ITradingPostPlugin tradingPostPlugin) =>
            _tradingPostPlugin = _tradingPostPlugin ?? tradingPostPlugin;

        public void SetCardsStashPlugin(ICardsStashPlugin cardsStashPlugin) =>
            _cardsStashPlugin = _cardsStashPlugin ?? cardsStashPlugin;

        public void StashedCardsReturned()
        {
            OnStashedCardsReturned?.Invoke(this, System.EventArgs.Empty);
        }
        
        public bool CanTradeCard(MissionCard missionCard) => _tradePlugin?.CanTrade(missionCard) ?? false;

        /// <summary>
        /// Does nothing when no trade plugin has been set.
        /// </summary>
        public void TradeCard(MissionCard missionCard) => _tradePlugin?.Trade(missionCard);
        
        public override void AttributeIntegerValueChanged(AttributeEnum attributeCode, int newValue, int oldValue)
        {
            base.AttributeIntegerValueChanged(attributeCode, newValue, oldValue);
            // Integer attributes other than ZoneRange only get the base handling.
            if (attributeCode != AttributeEnum.ZoneRange) return;
            OnZoneRangeChanged?.Invoke(this, System.EventArgs.Empty);
        }
        
        protected override void Restored()
        {
            base.Restored();
            
            OnAreaEffectActivated?.Invoke(this, System.EventArgs.Empty);
        }
        
        protected override void Destroyed()
        {
            base.Destroyed();
            
            // Order on destruction: base handling first, then area-effect deactivation
            // subscribers, then the messenger broadcast.
            OnAreaEffectDeactivated?.Invoke(this, System.EventArgs.Empty);
            
            _missionMessenger.Invoke(new BuildingDestroyedEventArgs(this));
        }

        /// <summary>
        /// Re-raises the plugin's counter event with the building as sender.
        /// </summary>
        private void _tradePlugin_OnCounterChanged(object sender, CounterArgs e)=>OnCounterChanged?.Invoke(this, e);
    }
}
