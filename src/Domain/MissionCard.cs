/*
 * Tracks one card during a mission and keeps its play price and its playability up to date with
 * mission state. The public constructors resolve the card data and hand it to the private
 * constructor. That constructor computes the initial strategy, price and playability straight into
 * fields, then subscribes to messenger events. Nearly every handler ends in RecalculatePlayPrice
 * or RecalculateCanPlay, whose setters raise OnPlayPriceChanged or OnCanPlayChanged only when the
 * value really changes. Drawing, staying in hand and item changes can swap in a random universal
 * model or raise the tier for a while. Play and Discarded undo both.
 */
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Helpers.SpellPlayStrategies;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.Domain.Services;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using System;
using System.Linq;

namespace Orx.Core.Domain
{
    /// <summary>
    /// The consumer interfaces let the messenger deliver typed mission events to this instance. The
    /// private constructor registers each of them.
    /// </summary>
    public class MissionCard : BaseCard, IPlayableCard,
        IOnMissionItemAddedConsumer,
        IOnMissionItemRemovedConsumer,
        IMissionEventConsumer<RoadPriceDiscountChangedEventArgs>,
        IMissionEventConsumer<TilePriceDiscountChangedEventArgs>,
        IMissionEventConsumer<SpellPriceDiscountChangedEventArgs>,
        IMissionEventConsumer<HandCardAddedEventArgs>,
        IConsumer<TileAddedEventArgs, MissionEvent>,
        IMissionEventConsumer<NomadLandPriceDiscountChangedEventArgs>
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;
        private readonly GoldService _goldService;
        private readonly ItemService _itemService;
        private readonly CastleService _castleService;
        private readonly INomadLandService _nomadLandService;
        private readonly CampaignService _campaignService;
        private readonly SpellPlayStrategyFactory _spellPlayStrategyFactory;

        /// <summary>
        /// Built from the current CardData and rebuilt in CardModelChanged, so it follows universal
        /// model swaps and tier changes.
        /// </summary>
        private ISpellPlayStrategy _spellPlayStrategy;

        private bool _canPlay;
        /// <summary>
        /// Written through the out parameter in GetCanPlay. When the card is not in hand the helper
        /// is not called, so the previous message stays.
        /// </summary>
        private string _canPlayErrorMessage;
        /// <summary>
        /// A reference type that the constructor sets directly. The PlayPrice setter reads its
        /// members, so it must not be null when that setter runs.
        /// </summary>
        private PlayPriceContainer _playPriceContainer;
        
        public string CanPlayErrorMessage => _canPlayErrorMessage;

        public ISpellPlayStrategy SpellPlayStrategy => _spellPlayStrategy;
        public bool HasTemporaryTier => _hasTemporaryTier;

        public bool IsRandomInHandCardModelForUniversalCardActive => _randomInHandCardModelForUniversalCard != null;

        public bool CanPlay
        {
            get => _canPlay;
            private set
            {
                // Raising the event only on a real change keeps listeners quiet during the many
                // recalculations that give the same answer.
                if (_canPlay == value)
                    return;

                _canPlay = value;
                OnCanPlayChanged?.Invoke();
            }
        }

        public PlayPriceContainer PlayPrice
        {
            get => _playPriceContainer;
            private set
            {
                // GetPlayPrice builds a new container each time, so equality is judged by the gold
                // and item values rather than by reference.
                if (_playPriceContainer.GoldPrice == value.GoldPrice && _playPriceContainer.ItemPrice == value.ItemPrice)
                    return;

                _playPriceContainer = value;
                OnPlayPriceChanged?.Invoke();
            }
        }

        /// <summary>
        /// Cleared by OnMissionDayStarted, so it lasts only until the next day starts.
        /// </summary>
        private int _cardPriceModifierOnUntilDawn;
        /// <summary>
        /// Goes up by one per play of a gold-scale card and adds that many gold to the price.
        /// Nothing in this class lowers it.
        /// </summary>
        private int _cardPriceModifierGoldScale;
        /// <summary>
        /// Counts plays of a gold-multiplier card. The price becomes base × (1 + count).
        /// </summary>
        private int _cardPriceModifierGoldMultiplier;
        /// <summary>
        /// Goes up by one per play of a loop card and drops back to zero in Discarded.
        /// </summary>
        private int _cardPriceModifierOnLoop;
        /// <summary>
        /// Accumulates every AddMissionPriceModifier call and is never cleared here.
        /// </summary>
        private int _missionPriceModifier;

        /// <summary>
        /// Counts resets survived in hand since the last play. For static cards, each one halves
        /// the base price.
        /// </summary>
        private int _stayInHandOnResetCount;

        public event PlayPriceChangedEventHandler OnPlayPriceChanged;
        public event CanPlayChangedEventHandler OnCanPlayChanged;

        public event EventHandler OnCardModelChanged;

        
        /// <summary>
        /// The model the card was created with. It is kept so universal swaps and temporary tiers
        /// can be rolled back to it.
        /// </summary>
        private readonly ICardData _originalCardModel;
        /// <summary>
        /// Non-null only while a randomly chosen model is shown for a universal card in hand.
        /// </summary>
        private CardModel _randomInHandCardModelForUniversalCard;

        private bool _hasTemporaryTier;

        /// <summary>
        /// Hand membership is decided by Id, so it depends on the mission's hand list and not on
        /// any flag in this class.
        /// </summary>
        private bool IsInHand => _missionDataManager.HandCards.Contains(Id);

        /// <summary>
        /// Keeps the campaign card's id, boreal unit data, enchant and remaining uses, so the
        /// mission card maps back to the campaign card.
        /// </summary>
        public MissionCard(CampaignCard campaignCard, 
            MissionMessenger missionMessenger,
            GoldService goldService,
            IMissionDataManager missionDataManager,
            ItemService itemService,
            CastleService castleService,
            INomadLandService nomadLandService,
            IGameDataManager gameDataManager,
            CampaignService campaignService,
            SpellPlayStrategyFactory spellPlayStrategyFactory)
            : this(campaignCard.Id, campaignCard.CardData, campaignCard.CampaignBorealUnitData, campaignCard.EnchantCode, campaignCard.UseCountLeft, 
                missionMessenger, goldService, missionDataManager, itemService, castleService, nomadLandService, gameDataManager, campaignService, spellPlayStrategyFactory)
        {
        }
        
        /// <summary>
        /// Looks up the card data by code and gives the card a fresh Guid with no enchant and no
        /// use limit.
        /// </summary>
        public MissionCard(string cardCode, 
            MissionMessenger missionMessenger,
            GoldService goldService,
            IMissionDataManager missionDataManager,
            ItemService itemService,
            CastleService castleService,
            INomadLandService nomadLandService,
            IGameDataManager gameDataManager,
            CampaignService campaignService,
            SpellPlayStrategyFactory spellPlayStrategyFactory)
            : this(Guid.NewGuid(), gameDataManager.Cards.GetItem(cardCode), null, EnchantCode.Undefined, null,
                missionMessenger, goldService, missionDataManager, itemService, castleService, nomadLandService, gameDataManager, campaignService, spellPlayStrategyFactory)
        {
        }

        public MissionCard(ICardData cardData, 
            MissionMessenger missionMessenger,
            GoldService goldService,
            IMissionDataManager missionDataManager,
            ItemService itemService,
            CastleService castleService,
            INomadLandService nomadLandService,
            IGameDataManager gameDataManager,
            CampaignService campaignService,
            SpellPlayStrategyFactory spellPlayStrategyFactory)
            : this(
                Guid.NewGuid(), cardData, null, EnchantCode.Undefined, null, missionMessenger, goldService, missionDataManager, itemService, castleService, nomadLandService, gameDataManager, campaignService, spellPlayStrategyFactory)
        {
        }
        
        /// <summary>
        /// The order matters. Services are stored before anything is computed, because GetPlayPrice
        /// and GetCanPlay read them. Subscriptions come last, so no event reaches a half-built
        /// card.
        /// </summary>
        private MissionCard(
            Guid id, 
            ICardData cardData, 
            CampaignBorealUnitData campaignBorealUnitData, 
            EnchantCode enchantCode, 
            int? useCountLeft, 
            MissionMessenger missionMessenger,
            GoldService goldService,
            IMissionDataManager missionDataManager,
            ItemService itemService,
            CastleService castleService,
            INomadLandService nomadLandService,
            IGameDataManager gameDataManager,
            CampaignService campaignService,
            SpellPlayStrategyFactory spellPlayStrategyFactory)
            : base(id, cardData, campaignBorealUnitData, enchantCode, useCountLeft)
        {
            _missionMessenger = missionMessenger;
            _goldService = goldService;
            _missionDataManager = missionDataManager;
            _itemService = itemService;
            _castleService = castleService;
            _nomadLandService = nomadLandService;
            _gameDataManager = gameDataManager;
            _campaignService = campaignService;
            _spellPlayStrategyFactory = spellPlayStrategyFactory;
            // CardData has already been set by the base constructor, so this captures the model
            // before any change.
            _originalCardModel = CardData;

            _spellPlayStrategy = GetSpellPlayStrategy(_originalCardModel);
            // Set on the field rather than through PlayPrice, because the setter would read
            // members of a still-null container and would raise an event.
            _playPriceContainer = GetPlayPrice();
            // Set on the field so no OnCanPlayChanged event fires during construction.
            _canPlay = GetCanPlay();

            // Price changes reported by the base card flow into the same recalculation as mission
            // events.
            OnPriceChanged += RecalculatePlayPrice;
            _missionMessenger.OnGoldChanged += OnGoldChanged;
            _missionMessenger.OnDayStarted += OnMissionDayStarted;
            _missionMessenger.OnCampAdded += OnCampAdded;
            _missionMessenger.OnCampRemoved += OnCampRemoved;
            
            _missionMessenger.Register<TileAddedEventArgs>(MissionEvent.TileAdded, this);
            _missionMessenger.OnCardPlayed += OnCardPlayed;
            _missionMessenger.Register<RoadPriceDiscountChangedEventArgs>(MissionEvent.RoadPriceDiscountChanged, this);
            _missionMessenger.Register<TilePriceDiscountChangedEventArgs>(MissionEvent.TilePriceDiscountChanged, this);
            _missionMessenger.Register<SpellPriceDiscountChangedEventArgs>(MissionEvent.SpellPriceDiscountChanged, this);
            _missionMessenger.Register<NomadLandPriceDiscountChangedEventArgs>(MissionEvent.NomadLandPriceDiscountChanged, this);
            _missionMessenger.Register<HandCardAddedEventArgs>(MissionEvent.HandCardAdded, this);
            _missionMessenger.Register(this);
        }

        public void AddPriceModifierOnUntilDawn(int modifierValue)
        {
            // Modifiers add up. For example, +1 twice gives +2 until the next day start.
            _cardPriceModifierOnUntilDawn += modifierValue;
            RecalculatePlayPrice();
        }
        
        public void AddMissionPriceModifier(int modifierValue)
        {
            _missionPriceModifier += modifierValue;
            RecalculatePlayPrice();
        }
        
        /// <summary>
        /// Plays the card: it pays corruption, gold and any required item, then updates the
        /// per-play modifiers, notifies the messenger, and restores the tier and model.
        /// </summary>
        public void Play(Mission mission, IEntity spellTarget)
        {
            if (CardData.CorruptionPrice != 0)
            {
                mission.PayCorruption(CardData.CorruptionPrice);
            }
            
            // Computed fresh instead of using the cached PlayPrice, so the charge matches the
            // state at the moment of play.
            var playPrice = GetPlayPrice();

            // Returns without paying gold or items, and without notifying anyone, when the card
            // can't be afforded.
            if (_goldService.CurrentGold < playPrice.GoldPrice)
                return;

            if (playPrice.ItemPrice != ItemType.Undefined && !_itemService.HasItemOfType(playPrice.ItemPrice))
                return;

            _goldService.Pay(playPrice.GoldPrice);
            // An item is consumed only when the price names one, such as a free-part item or the
            // amplifier.
            if (playPrice.ItemPrice != ItemType.Undefined)
            {
                _itemService.UseItemByType(playPrice.ItemPrice);
            }

            // These counters change future prices. A gold-scale card costing 3 costs 4 after one
            // play and 5 after two. A gold-multiplier card costing 4 costs 8 after one play and 12
            // after two.
            if (IsGoldScale)
            {
                _cardPriceModifierGoldScale++;
            }

            if (IsGoldMultiplier)
            {
                _cardPriceModifierGoldMultiplier++;
            }

            if (IsLoop)
            {
                _cardPriceModifierOnLoop++;
            }

            // Playing ends the in-hand streak, so a static card's halving stops.
            _stayInHandOnResetCount = 0;
            _missionMessenger.CardPlayed(this, spellTarget);
            
            // Runs after CardPlayed, so listeners see the card with the tier and model it was
            // played with.
            TryResetTemporaryTier();
            TryClearUniversalModel();
        }

        public void UpdateOnDraw()
        {
            // The universal model is chosen first, so SetTemporaryTierToMax reads the upgrade list
            // of the model actually shown.
            TryUpdateUniversalModel();
            
            if (_itemService.HasItemOfType(ItemType.ItemAmplifier))
            {
                SetTemporaryTierToMax();
            }
            
            RecalculatePlayPrice();
        }

        /// <summary>
        /// Each reset in hand halves a static card's price once more. A universal card draws a new
        /// random model each time.
        /// </summary>
        public void StayInHandOnReset()
        {
            _stayInHandOnResetCount++;
            TryUpdateUniversalModel();
            RecalculatePlayPrice();
        }

        public void Discarded()
        {
            // The loop surcharge built up by plays is cleared once the card leaves play.
            if (IsLoop)
            {
                _cardPriceModifierOnLoop = 0;
                RecalculateCanPlay();
            }

            TryResetTemporaryTier();
            TryClearUniversalModel();
        }

        public void OnItemAdded(string itemCode)
        {
            // The amplifier raises the tier only for cards in hand. Every card still recalculates,
            // because the amplifier also changes the item price.
            if (IsInHand && _itemService.HasItemOfType(ItemType.ItemAmplifier))
            {
                SetTemporaryTierToMax();
            }
            
            RecalculatePlayPrice();
        }

        public void OnItemRemoved(string itemCode)
        {
            if (IsInHand)
            {
                var item = _gameDataManager.Items.GetItem(itemCode);
                
                // Lowers the tier only when the removed item was an amplifier and no other
                // amplifier remains.
                if (item.Type == ItemType.ItemAmplifier && !_itemService.HasItemOfType(ItemType.ItemAmplifier))
                {
                    TryResetTemporaryTier();
                }
            }

            RecalculatePlayPrice();
        }

        public void Consume(RoadPriceDiscountChangedEventArgs eventArgs)
        {
            RecalculatePlayPrice();
        }

        public void Consume(NomadLandPriceDiscountChangedEventArgs eventArgs)
        {
            RecalculatePlayPrice();
        }

        public void Consume(TilePriceDiscountChangedEventArgs eventArgs)
        {
            RecalculatePlayPrice();
        }

        public void Consume(SpellPriceDiscountChangedEventArgs eventArgs)
        {
            RecalculatePlayPrice();
        }
        
        /// <summary>
        /// A card entering the hand can change IsInHand for this card, so only playability is
        /// checked again.
        /// </summary>
        public void Consume(HandCardAddedEventArgs eventArgs)
        {
            RecalculateCanPlay();
        }

        protected override void CardModelChanged()
        {
            base.CardModelChanged();

            // _originalCardModel is null until the private constructor sets it, so a call made
            // before then leaves strategy creation to the constructor.
            if (_originalCardModel != null)
            {
                _spellPlayStrategy = GetSpellPlayStrategy(CardData);
            }

            _missionMessenger.OnMissionCardModelChanged();
            
            // The sender is null, so listeners must not rely on it to find the card.
            OnCardModelChanged?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Picks a random campaign card to show in place of a universal card. A candidate has no
        /// universal tag of its own, has the same tier as the original model, and carries the
        /// original's universal tag among its tags.
        /// </summary>
        private void TryUpdateUniversalModel()
        {
            if (string.IsNullOrEmpty(_originalCardModel.UniversalCardTag))
            {
                return;
            }

            var options = _campaignService.Campaign.AvailableCampaignCards
                .Select(x => _gameDataManager.Cards.GetItem(x))
                .Where(x => string.IsNullOrEmpty(x.UniversalCardTag))
                .Where(x => x.Tier == _originalCardModel.Tier)
                .Where(x => x.Tags != null)
                .Where(x => x.Tags.Contains(_originalCardModel.UniversalCardTag))
                .ToArray();

            // With no candidate the current model stays, and GetCanPlay then keeps the card
            // unplayable because its universal tag is still set.
            if (options.Length == 0)
            {
                return;
            }

            // The upper bound of Next is exclusive, so every index from 0 to Length - 1 can be
            // picked, each with the same chance.
            var randomCardModel = options[RandomHelper.TrueRnd.Next(0, options.Length)];
            _randomInHandCardModelForUniversalCard = randomCardModel;

            ChangeModel(randomCardModel);
        }

        private void TryClearUniversalModel()
        {
            if (IsRandomInHandCardModelForUniversalCardActive)
            {
                // The model is switched back before the field is cleared, so
                // IsRandomInHandCardModelForUniversalCardActive is still true while ChangeModel
                // runs.
                ChangeModel(_originalCardModel);
                _randomInHandCardModelForUniversalCard = null;
            }
        }

        /// <summary>
        /// Raises the tier to the number of upgrades. For example, a tier 1 card with three
        /// upgrades becomes tier 3. If the tier is already that high, nothing changes and the flag
        /// stays false.
        /// </summary>
        private void SetTemporaryTierToMax()
        {
            if (CardData.UpgradeList == null)
            {
                return;
            }
            
            var maxTier = CardData.UpgradeList.Length;

            if (maxTier > CardData.Tier)
            {
                _hasTemporaryTier = true;
                SetTier(maxTier);
            }
        }
        
        private void TryResetTemporaryTier()
        {
            if (!_hasTemporaryTier)
            {
                return;
            }

            // Goes back to the tier of the model in use: the random universal model if one is
            // active, otherwise the original.
            var originalTier = _randomInHandCardModelForUniversalCard?.Tier ?? _originalCardModel.Tier;
            _hasTemporaryTier = false;
            SetTier(originalTier);
        }

        private void RecalculateCanPlay()
        {
            CanPlay = GetCanPlay();
        }

        private bool GetCanPlay()
        {
            // A card whose current model still has a universal tag can never be played. Because of
            // short-circuit evaluation, the helper and its error message run only for cards in
            // hand.
            return IsInHand && string.IsNullOrEmpty(CardData.UniversalCardTag) &&
                   CardPlayHelper.CanPlayCard(this, out _canPlayErrorMessage, _goldService, _missionDataManager, _castleService, _nomadLandService);
        }

        private void RecalculatePlayPrice()
        {
            // The price is updated first, so anything the can-play check reads from this card
            // already reflects it.
            PlayPrice = GetPlayPrice();
            RecalculateCanPlay();
        }
        
        /// <summary>
        /// Builds the price in this order: an X price or a missing price takes all current gold,
        /// and a matching free item makes the card free. Otherwise the steps are static halving,
        /// the multiplier, item increases, discounts, the other modifiers, a clamp at zero, and
        /// finally the amplifier item requirement.
        /// </summary>
        private PlayPriceContainer GetPlayPrice()
        {
            if (CardData.HasXPrice || Price == null)
            {
                return new PlayPriceContainer(_goldService.CurrentGold, ItemType.Undefined);
            }
            
            if (MissionHaveDiscountItemForCard(out var discountPlayPrice))
            {
                return discountPlayPrice;
            }
            
            var price = Price.Value;

            if (IsStatic && _stayInHandOnResetCount > 0)
            {
                // Integer halving per reset. A price of 8 becomes 4, then 2, and a price of 5
                // becomes 2, then 1.
                for (var i = 0; i < _stayInHandOnResetCount; i++)
                {
                    price /= 2;
                }
            }

            // Example: a price of 6 with a multiplier count of 1 becomes 12.
            price += price * _cardPriceModifierGoldMultiplier;
            
            // Adds 1 for each mission item of the hand-card price-increase type. A null item
            // service adds nothing.
            price += _itemService?.MissionItems.Count(x => GameDataManager.Instance.Items.GetItem(x).Type == ItemType.ItemHandCardPriceIncrease) ?? 0;
            
            if (CardData.HasRoads)
            {
                var roadPriceDiscount = _missionDataManager.World.RoadPriceDiscount;
                price -= roadPriceDiscount;
            }

            if (CardData.HasNomadLand)
            {
                var nomadLandPriceDiscount = _missionDataManager.World.NomadLandPriceDiscountStatus;
                price -= nomadLandPriceDiscount;
            }

            switch (CardData.CardType.ToSuperType())
            {
                case CardSuperType.Tile:
                    var tilePriceDiscount = _missionDataManager.World.TilePriceDiscount;
                    price -= tilePriceDiscount;
                    break;
                case CardSuperType.Spell:
                    var spellPriceDiscount = _missionDataManager.World.SpellPriceDiscount;
                    price -= spellPriceDiscount;
                    break;
            }
            
            price += _cardPriceModifierOnUntilDawn;
            price += _cardPriceModifierGoldScale;
            price += _cardPriceModifierOnLoop;
            price += _missionPriceModifier;

            // Discounts come before the additive modifiers and the clamp comes after all of them.
            // A price of 2 with a discount of 5 and +1 until dawn gives -2, which is clamped to 0.
            price = Math.Max(price, 0);

            // While an amplifier is held, every priced card also needs one, and Play consumes it.
            if (_itemService != null && _itemService.HasItemOfType(ItemType.ItemAmplifier))
            {
                return new PlayPriceContainer(price, ItemType.ItemAmplifier);
            }

            return new PlayPriceContainer(price, ItemType.Undefined);
        }

        private ISpellPlayStrategy GetSpellPlayStrategy(ICardData cardData)
        {
            return _spellPlayStrategyFactory.GetStrategy(cardData);
        }
        
        /// <summary>
        /// Checks the free-play items in a fixed order: castle part, camp, spell, tile, weapon,
        /// dictate. The first match wins, so a card with castles that is also a spell uses the
        /// castle item. Orx cards never get a free play.
        /// </summary>
        private bool MissionHaveDiscountItemForCard(out PlayPriceContainer discountPlayPrice)
        {
            discountPlayPrice = null;

            if (CardData.IsOrxCard)
            {
                return false;
            }

            if (CardData.HasCastles)
            {
                if (_itemService?.HasItemOfType(ItemType.ItemFreeCastlePart) == true)
                {
                    discountPlayPrice = new PlayPriceContainer(0, ItemType.ItemFreeCastlePart);
                    return true;
                }
            }

            if (CardData.SpawnsCamp)
            {
                if (_itemService?.HasItemOfType(ItemType.ItemFreeCamp) == true)
                {
                    discountPlayPrice = new PlayPriceContainer(0, ItemType.ItemFreeCamp);
                    return true;
                }
            }
            
            if (CardData.CardType.ToSuperType() == CardSuperType.Spell)
            {
                if (_itemService?.HasItemOfType(ItemType.ItemFreeSpell) == true)
                {
                    discountPlayPrice = new PlayPriceContainer(0, ItemType.ItemFreeSpell);
                    return true;
                }
            }
            
            if (CardData.CardType.ToSuperType() == CardSuperType.Tile)
            {
                if (_itemService?.HasItemOfType(ItemType.ItemFreeTile) == true)
                {
                    discountPlayPrice = new PlayPriceContainer(0, ItemType.ItemFreeTile);
                    return true;
                }
            }
            
            if (CardData.CardType == CardType.Weapon)
            {
                if (_itemService?.HasItemOfType(ItemType.ItemFreeWeapon) == true)
                {
                    discountPlayPrice = new PlayPriceContainer(0, ItemType.ItemFreeWeapon);
                    return true;
                }
            }
            
            if (CardData.CardType == CardType.Dictate)
            {
                if (_itemService?.HasItemOfType(ItemType.ItemFreeDictate) == true)
                {
                    discountPlayPrice = new PlayPriceContainer(0, ItemType.ItemFreeDictate);
                    return true;
                }
            }
            
            return false;
        }

        private void OnMissionDayStarted(object sender, EventArgs eventArgs)
        {
            // The until-dawn surcharge lasts only until the next day starts.
            _cardPriceModifierOnUntilDawn = 0;
            RecalculatePlayPrice();
        }

        private void OnGoldChanged(object sender, GoldChangedEventArgs e)
        {
            // Gold affects X-priced cards, whose price is all current gold, and affordability in
            // the can-play check.
            RecalculatePlayPrice();
        }

        public void Consume(TileAddedEventArgs eventArgs)
        {
            RecalculateCanPlay();
        }

        private void OnCardPlayed(object sender, CardPlayedEventArgs e)
        {
            RecalculateCanPlay();
        }
        
        private void OnCampAdded(object sender, CampAddedEventArgs e)
        {
            RecalculateCanPlayOnCampCountChanged();
        }
        
        private void OnCampRemoved(object sender, CampRemovedEventArgs e)
        {
            RecalculateCanPlayOnCampCountChanged();
        }
        
        /// <summary>
        /// Only cards that can target camps care about the camp count, so other cards skip the
        /// check.
        /// </summary>
        private void RecalculateCanPlayOnCampCountChanged()
        {
            if (CardData.CardSpawnTargets.Contains(EntityType.Camp))
            {
                RecalculateCanPlay();
            }
        }
    }
}
