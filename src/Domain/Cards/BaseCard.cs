/*
 * Keeps a card's live state on top of its static card data: use counts, price, enchant and feature
 * flags. Upgrades, downgrades and enchants swap the card data or the enchant code, then recompute
 * flags, use counts and price in that order, because price and flags read the current card data.
 * Setting UseCount pushes the change into UseCountLeft. The Price, UseCount and UseCountLeft
 * setters raise their events only when the value actually changes.
 */
using System;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.Domain.Helpers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Cards
{
    public abstract class BaseCard: BaseEntity, ICard
    {
        /// <summary>
        /// Factor applied to the base use count under the AddUsages enchant, for example 3 uses
        /// become 6.
        /// </summary>
        private const int AddUseMultiplier = 2;
        /// <summary>
        /// Use count of the card data given to the constructor; every later use count is computed
        /// from this value, not from the use count of upgraded or downgraded card data.
        /// </summary>
        private readonly int? _initialUseCount;
        private readonly bool _rememberUseCountDuringCampaign;
        
        private ICardData _cardData;
        private int? _price;
        private int? _useCount;
        private int? _useCountLeft;
        private bool _isFavourite;
        private bool _isStatic;
        private bool _isLoop;
        private bool _isGoldScale;
        private bool _isGoldMultiplier;
        private bool _isDeathGrow;
        private bool _isEthereal;
        private bool _freeMove;

        public event PriceChangedEventHandler OnPriceChanged;
        public event UseCountChangedEventHandler OnUseCountChanged;
        public event UseCountLeftChangedEventHandler OnUseCountLeftChanged;
        public event EnchantAddedEventHandler OnEnchantChanged;
        
        #region Properties

        public ICardData CardData
        {
            get => _cardData;
            // Setting this runs CardModelChanged, so feature flags follow the new data before the
            // counters and price are recomputed.
            private set
            {
                _cardData = value;
                CardModelChanged();
            }
        }
        public CampaignBorealUnitData CampaignBorealUnitData { get; protected set; }
        public EnchantCode EnchantCode { get; private set; }
        public bool HasXPrice => CardData.HasXPrice;
        public virtual int? Price
        {
            get => _price;
            private set
            {
                if (_price != value)
                {
                    _price = value;
                    OnPriceChanged?.Invoke();
                }
            }
        }
        /// <summary>
        /// A change here adds the difference between the new and old values to UseCountLeft and
        /// forbids lowering, so already spent uses stay spent.
        /// </summary>
        public int? UseCount
        {
            get => _useCount;
            private set
            {
                if (_useCount != value)
                {
                    var oldValue = _useCount;
                    _useCount = value;
                    RecalculateUseCountLeft(oldValue);
                    OnUseCountChanged?.Invoke(oldValue);
                }
            }
        }
        public bool RememberUseCountDuringCampaign => _rememberUseCountDuringCampaign;
        public int? UseCountLeft
        {
            get => _useCountLeft;
            private set
            {
                if (_useCountLeft != value)
                {
                    _useCountLeft = value;
                    OnUseCountLeftChanged?.Invoke();
                }
            }
        }
        /// <summary>
        /// A null UseCountLeft means unlimited uses, so such a card is never exhausted.
        /// </summary>
        public bool IsExhausted => UseCountLeft == 0;
        public bool IsFavourite => _isFavourite;
        public bool IsStatic => _isStatic;
        public bool IsLoop => _isLoop;
        public bool IsGoldScale => _isGoldScale;
        public bool IsGoldMultiplier => _isGoldMultiplier;
        public bool IsDeathGrow => _isDeathGrow;
        public bool IsEthereal => _isEthereal;
        public bool FreeMove => _freeMove;
        
        #endregion
        
        protected BaseCard(
            Guid id, 
            ICardData cardData,
            CampaignBorealUnitData campaignBorealUnitData,
            EnchantCode enchantCode,
            int? useCountLeft = null
        ) : base(id)
        {
            EnchantCode = enchantCode;
            CampaignBorealUnitData = campaignBorealUnitData;
            // Assigned to the field rather than the property so CardModelChanged is not called
            // during construction; features are computed explicitly on the next line.
            _cardData = cardData;
            RecalculateFeatures();
            _initialUseCount = cardData.UseCount;
            _useCount = CalculateUseCount(_initialUseCount);
            _rememberUseCountDuringCampaign = cardData.RememberUseCountDuringCampaign;
            // A saved remaining count is restored only for cards that remember it during the
            // campaign; otherwise the card starts full.
            _useCountLeft = _rememberUseCountDuringCampaign && useCountLeft.HasValue ? useCountLeft : _useCount;
            _price = CalculatePrice();
        }

        #region Interface

        public void TryUpgrade()
        {
            if (CardData.UpgradeNextCardCode != null)
            {
                UpgradeInner();
            }
        }

        public void Upgrade()
        {
            if (CardData.UpgradeNextCardCode == null)
            {
                return;
            }
            UpgradeInner();
        }

        /// <summary>
        /// Tiers outside 1 to 5 are ignored. The card steps along its upgrade or downgrade chain
        /// until it reaches the tier or the chain ends, so the result can stop short of newTier.
        /// </summary>
        public void SetTier(int newTier)
        {
            if (newTier < 1 || newTier > 5)
            {
                return;
            }

            while (CardData.Tier < newTier && CardData.UpgradeNextCardCode != null) { UpgradeInner(); }
            while (CardData.Tier > newTier && CardData.UpgradePrevCardCode != null) { DowngradeInner(); }
        }

        public void Enchant(EnchantCode enchantCode)
        {
            // Fails with the helper's message instead of returning false.
            if (!EnchantHelper.CanEnchant(this, enchantCode, out var exceptionMessage))
            {
                throw new ApplicationException(exceptionMessage);
            }

            // The new code replaces any earlier enchant, so later use count and price
            // recalculations apply only this enchant.
            EnchantCode = enchantCode;

            switch (enchantCode)
            {
                case EnchantCode.MakeFavourite:
                    _isFavourite = true;
                    break;
                case EnchantCode.MakeLoop:
                    _isLoop = true;
                    break;
                case EnchantCode.MakeStatic:
                    _isStatic = true;
                    break;
                case EnchantCode.AddUsages:
                    RecalculateUseCounters();
                    break;
                case EnchantCode.DecreasePrice:
                    RecalculatePrice();
                    break;
                // Also sets UseCount to null, which makes UseCountLeft null and the card
                // unlimited. Price is recomputed because a previous DecreasePrice discount no
                // longer applies.
                case EnchantCode.RemoveExhaust:
                    _isGoldMultiplier = true;
                    RecalculateUseCounters();
                    RecalculatePrice();
                    break;
            }
            
            OnEnchantChanged?.Invoke();
        }

        /// <summary>
        /// Returns true only when this call spends the last use. A card with unlimited uses returns
        /// false and is left unchanged. Calling it on a card that is already exhausted throws.
        /// </summary>
        public bool TryExhaust()
        {
            if (UseCountLeft == 0)
            {
                throw new ArgumentOutOfRangeException("UseCount value is 0.");
            }

            if (UseCountLeft.HasValue)
            {
                UseCountLeft = UseCountLeft - 1;
                return UseCountLeft == 0;
            }

            return false;
        }

        public void RestoreUseCount(int? restoreCount = null)
        {
            if (UseCountLeft.HasValue)
            {
                // The restored amount is capped at UseCount. For example, with UseCount 4 and 1
                // use left, restoring 2 gives 3 and restoring 5 gives 4. Without an amount the
                // count refills to UseCount. Unlimited cards are untouched.
                UseCountLeft = restoreCount.HasValue ? (UseCountLeft + restoreCount > UseCount ? UseCount : UseCountLeft + restoreCount) : UseCount;
            }
        }

        #endregion

        #region Private and protected methods

        private void RecalculateUseCountLeft(int? oldUseCount)
        {
            // When the new count is unlimited, the remaining count becomes unlimited too.
            if (!UseCount.HasValue)
            {
                UseCountLeft = null;
                return;
            }

            if (oldUseCount.HasValue && UseCount < oldUseCount)
            {
                throw new NotSupportedException("Can't lower use count!");
            }

            // If the count was unlimited before, the old value counts as 0. Example: old 3 with 1
            // left, new 6, so 1 + 3 = 4 left.
            var difference = UseCount - (oldUseCount ?? 0);
            UseCountLeft = (UseCountLeft ?? 0) + difference;
        }

        protected void ChangeModel(ICardData cardModel)
        {
            // Only the code of the passed model is used; the card data itself is fetched again
            // from the game data manager.
            ChangeModelInnerAndRecalculate(cardModel.Code);
        }

        /// <summary>
        /// Derived cards can override this to react to new card data, but they should keep calling
        /// the base so the flags are refreshed.
        /// </summary>
        protected virtual void CardModelChanged()
        {
            RecalculateFeatures();
        }

        private void RecalculateFeatures()
        {
            // Enchantable flags are true if either the enchant or the card data grants them; the
            // other flags come from the card data only.
            _isFavourite = EnchantCode == EnchantCode.MakeFavourite || CardData.IsFavourite;
            _isStatic = EnchantCode == EnchantCode.MakeStatic || CardData.IsStatic;
            _isLoop = EnchantCode == EnchantCode.MakeLoop || CardData.IsLoop;
            _isGoldScale = CardData.IsGoldScale;
            _isGoldMultiplier = EnchantCode == EnchantCode.RemoveExhaust || CardData.IsGoldMultiplier;
            _isDeathGrow = CardData.IsDeathGrow;
            _freeMove = CardData.FreeMove;
            _isEthereal = CardData.ExhaustOnRedraw;
        }
        
        private void UpgradeInner()
        {
            var newCardCode = CardData.UpgradeNextCardCode;
            ChangeModelInnerAndRecalculate(newCardCode);
        }

        private void DowngradeInner()
        {
            var newCardCode = CardData.UpgradePrevCardCode;
            ChangeModelInnerAndRecalculate(newCardCode);
        }

        /// <summary>
        /// The card data must be replaced first, since the use count and price calculations below
        /// read it.
        /// </summary>
        private void ChangeModelInnerAndRecalculate(string cardCode)
        {
            CardData = GameDataManager.Instance.Cards.GetItem(cardCode);
            RecalculateUseCounters();
            RecalculatePrice();
        }

        private void RecalculateUseCounters()
        {
            UseCount = CalculateUseCount(_initialUseCount);
        }
        
        /// <summary>
        /// A null base stays null under AddUsages, and RemoveExhaust always yields null, meaning
        /// unlimited.
        /// </summary>
        private int? CalculateUseCount(int? cardModelUseCount)
        {
            int? useCount;

            switch (EnchantCode)
            {
                case EnchantCode.AddUsages:
                    useCount = cardModelUseCount * AddUseMultiplier;
                    break;
                case EnchantCode.RemoveExhaust:
                    useCount = null;
                    break;
                default:
                    useCount = cardModelUseCount;
                    break;
            }

            return useCount;
        }
        
        private void RecalculatePrice()
        {
            Price = CalculatePrice();
        }

        private int? CalculatePrice()
        {
            // Cards with an X price have no fixed price, so null is returned and no enchant
            // discount applies.
            if (CardData.HasXPrice)
            {
                return null;
            }
            
            var price = CardData.Price;
            switch (EnchantCode)
            {
                case EnchantCode.DecreasePrice:
                    var enchant = GameDataManager.Instance.Enchants.GetItem(EnchantCode);
                    // The discount comes from the enchant's Discount setting; int.Parse throws if
                    // it is not an integer.
                    var discountSetting = int.Parse(enchant.Settings["Discount"]);
                    price -= discountSetting;
                    break;
            }

            // Clamped at zero. For example, price 3 with discount 1 gives 2, and price 1 with
            // discount 2 gives 0.
            return price < 0 ? 0 : price;
        }
        #endregion
    }
}
