/*
 * Holds the mission-wide world entity. Attributes that act on the whole mission, such as gold per
 * tick, bank capacity, hand size, price discounts and fatigue, are cached in status objects. These
 * caches are refreshed from the base entity's attribute-change callbacks, which then raise mission
 * messenger events. Area effects add and remove their perks on the world, and buffs go through an
 * owned buff block advanced on each tick. Playing a spell card can deal true damage to every orx
 * target in proportion to its current health.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using IMissionDataManager = Orx.Core.Domain.Environments.IMissionDataManager;

namespace Orx.Core.Domain
{
    public class MissionWorld : BaseEntityWithPerks, IAreaEffectRecipient, IEntityToBuff
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;
        private readonly ITargetObserver _targetObserver;
        private readonly BuffBlock _buffBlock;
        /// <summary>
        /// Read once at construction from the current value of FatiguePerShuffle, and afterwards
        /// updated only in AttributeIntegerValueChanged, so a shuffle needs no attribute lookup.
        /// </summary>
        private int _fatiguePerShuffle;

        /// <summary>
        /// Each status object ties one attribute of this world to the status observer. The matching
        /// public property reads the cached value, which changes only when a callback below passes
        /// in a new value.
        /// </summary>
        private readonly MissionWorldIntegerAttributeStatus _handCardCountStatus;
        private readonly MissionWorldIntegerAttributeStatus _orxCardRewardCountIncrementStatus;
        private readonly MissionWorldIntegerAttributeStatus _bankCapacityStatus;
        private readonly MissionWorldIntegerAttributeStatus _goldPerTickStatus;
        private readonly MissionWorldFloatAttributeStatus _damagePercentOnCastSpellStatus;
        private readonly MissionWorldIntegerAttributeStatus _roadPriceDiscountStatus;
        private readonly MissionWorldIntegerAttributeStatus _tilePriceDiscountStatus;
        private readonly MissionWorldIntegerAttributeStatus _spellPriceDiscountStatus;
        private readonly MissionWorldIntegerAttributeStatus _nomadLandPriceDiscountStatus;
        private readonly MissionWorldIntegerAttributeWithCurrentValueStatus _fatigueStatus;

        /// <summary>
        /// These four values are read from the attribute on every access, with no status object or
        /// change event behind them.
        /// </summary>
        public int PreviewCardCount => GetAttributeValue<int>(AttributeEnum.PreviewCardCount);
        public int GoldPerTick => _goldPerTickStatus.Value;
        public int BankCapacity => _bankCapacityStatus.Value;
        public int HandCardCount => _handCardCountStatus.Value;
        public int StartingGold => GetAttributeValue<int>(AttributeEnum.StartingGold);
        public int StartingRedrawCount => GetAttributeValue<int>(AttributeEnum.StartingRedrawCount);
        public int RedrawCountPerWaveDefeat => GetAttributeValue<int>(AttributeEnum.RedrawCountPerWaveDefeat);
        public int OrxCardRewardCountIncrement => _orxCardRewardCountIncrementStatus.Value;
        public float DamagePercentOnCastSpell => _damagePercentOnCastSpellStatus.Value;
        public int RoadPriceDiscount => _roadPriceDiscountStatus.Value;
        public int TilePriceDiscount => _tilePriceDiscountStatus.Value;
        public int SpellPriceDiscount => _spellPriceDiscountStatus.Value;
        public int NomadLandPriceDiscountStatus => _nomadLandPriceDiscountStatus.Value;
        public int Fatigue => _fatigueStatus.Value;

        public HashSet<Point> Locations => null;
        public event EventHandler<LocationsChangedEventArgs> OnLocationsChanged;
        
        public MissionWorld(MissionMessenger missionMessenger,
            IGameDataManager gameDataManager,
            AreaEffectObserver areaEffectObserver,
            StatusObserver statusObserver,
            ItemService itemService,
            IPerkService perkService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            IMissionDataManager missionDataManager,
            IBuffFactory buffFactory,
            ITargetObserver targetObserver,
            IBuffService buffService,
            IDeathObserver deathObserver) : base(new BaseEntityWithPerksBlockMediator(),
            EntityType.World,
            false, false, true, false, null, PerkTarget.World, gameDataManager, null, perkService, damageForwardService, chainHitService, missionMessenger, deathObserver)
        {
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
            _targetObserver = targetObserver;
            // Registers this world as an area effect recipient, the route by which perks from area
            // effects reach AreaEffectAdded and AreaEffectRemoved.
            areaEffectObserver.RegisterRecipient(this);
            _buffBlock = new BuffBlock(this, missionMessenger, itemService, gameDataManager, buffFactory, buffService, false);
            // Every card play reaches CardPlayed through this subscription; the filtering to
            // spells happens there.
            _missionMessenger.OnCardPlayed += CardPlayed;

            _handCardCountStatus = new MissionWorldIntegerAttributeStatus(this, AttributeEnum.HandCardCount, statusObserver, gameDataManager);
            _orxCardRewardCountIncrementStatus = new MissionWorldIntegerAttributeStatus(this, AttributeEnum.OrxCardRewardCountIncrement, statusObserver, gameDataManager);
            _bankCapacityStatus = new MissionWorldIntegerAttributeStatus(this, AttributeEnum.BankCapacity, statusObserver, gameDataManager);
            _goldPerTickStatus = new MissionWorldIntegerAttributeStatus(this, AttributeEnum.GoldPerTick, statusObserver, gameDataManager);
            _damagePercentOnCastSpellStatus = new MissionWorldFloatAttributeStatus(this, AttributeEnum.DamagePercentOnCastSpell, statusObserver, gameDataManager);
            _roadPriceDiscountStatus = new MissionWorldIntegerAttributeStatus(this, AttributeEnum.RoadPriceDiscount, statusObserver, gameDataManager);
            _tilePriceDiscountStatus = new MissionWorldIntegerAttributeStatus(this, AttributeEnum.TilePriceDiscount, statusObserver, gameDataManager);
            _spellPriceDiscountStatus = new MissionWorldIntegerAttributeStatus(this, AttributeEnum.SpellPriceDiscount, statusObserver, gameDataManager);
            _nomadLandPriceDiscountStatus = new MissionWorldIntegerAttributeStatus(this, AttributeEnum.NomadLandPriceDiscount, statusObserver, gameDataManager);
            _fatigueStatus = new MissionWorldIntegerAttributeWithCurrentValueStatus(this, AttributeEnum.Fatigue, statusObserver, gameDataManager);

            // The base constructor has already run by this point, so the attribute can be read
            // here.
            _fatiguePerShuffle = GetAttributeCurrentValue<int>(AttributeEnum.FatiguePerShuffle);
        }

        private void CardPlayed(object sender, CardPlayedEventArgs e)
        {
            var card = e.MissionCard;
            var cardType = card.CardData.CardType;
            // Only cards whose type maps to the spell super type go on to deal damage.
            if (cardType.ToSuperType() != CardSuperType.Spell)
            {
                return;
            }

            // Returns early when the mission data has no orx or the percent is zero or negative,
            // so in those cases no array is rented.
            if (!_missionDataManager.Orx.Any() || DamagePercentOnCastSpell <= 0)
            {
                return;
            }

            // Worked example: a percent of 15 becomes 0.15, so a target with 47 current health
            // takes ceiling(7.05) = 8 true damage. Any positive percent therefore deals at least 1
            // damage to a target with positive health.
            var percent = DamagePercentOnCastSpell / 100f;
            // The rented array can be longer than OrxCount, so only the first count entries that
            // GetAllOrxTargets reports are used.
            var pooledArray = ArrayPool<IAttackTarget>.Shared.Rent(_targetObserver.OrxCount);
            var count = _targetObserver.GetAllOrxTargets(pooledArray);
            for (var i = 0; i < count; i++)
            {
                var target = pooledArray[i];
                // Damage is based on each target's health just before its hit, so every target
                // loses a share of what it has left.
                var damageValue = Math.Ceiling(target.CurrentHealth * percent);
                var damageInfo = new TrueDamageInfo((int)damageValue);
                target.Damage(damageInfo);
            }

            // The array goes back to the shared pool once all targets have been hit.
            ArrayPool<IAttackTarget>.Shared.Return(pooledArray);
        }

        public void AreaEffectAdded(AreaEffect areaEffect)
        {
            // Area effects without a perk are ignored. A perk added on arrival is removed by the
            // same reference on departure, so these calls work in pairs.
            if (areaEffect.Perk != null)
            {
                AddPerk(areaEffect.Perk);
            }
        }

        public void AreaEffectRemoved(AreaEffect areaEffect)
        {
            if (areaEffect.Perk != null)
            {
                RemovePerk(areaEffect.Perk);
            }
        }

        public void AddBuff(IBuffData buffData, bool withReplaceByGroup = false)
        {
            // Buff handling is handed to the buff block built in the constructor, with
            // withReplaceByGroup passed through unchanged.
            _buffBlock.AddBuff(buffData, withReplaceByGroup);
        }

        public void RemoveBuff(string buffGroupCode)
        {
            _buffBlock.RemoveBuff(buffGroupCode);
        }

        public void BuffAdded(IBuff buff)
        {
        }

        public void BuffRemoved(IBuff buff)
        {
        }

        public void OnTick(float gameSpeed, float deltaTime)
        {
            // The buff block advances only through this call, with game speed and elapsed time
            // passed straight through.
            _buffBlock.OnUpdate(gameSpeed, deltaTime);
        }

        public override void AttributeIntegerValueChanged(AttributeEnum attributeCode, int newValue, int oldValue)
        {
            // The base is told first. Each matching status is then refreshed before its event is
            // raised, so listeners reading the public property already see the new value.
            // OrxCardRewardCountIncrement updates its status without an event, and
            // FatiguePerShuffle only refreshes the cached per-shuffle amount. Other attributes get
            // no world-level handling here.
            base.AttributeIntegerValueChanged(attributeCode, newValue, oldValue);

            switch (attributeCode)
            {
                case AttributeEnum.BankCapacity:
                    _bankCapacityStatus.AttributeValueChanged(newValue);
                    _missionMessenger.BankCapacityChanged();
                    break;
                case AttributeEnum.GoldPerTick:
                    _goldPerTickStatus.AttributeValueChanged(newValue);
                    _missionMessenger.GoldPerTickChanged();
                    break;
                case AttributeEnum.HandCardCount:
                    _handCardCountStatus.AttributeValueChanged(newValue);
                    _missionMessenger.HandCardCountChanged();
                    break;
                case AttributeEnum.OrxCardRewardCountIncrement:
                    _orxCardRewardCountIncrementStatus.AttributeValueChanged(newValue);
                    break;
                case AttributeEnum.RoadPriceDiscount:
                    _roadPriceDiscountStatus.AttributeValueChanged(newValue);
                    _missionMessenger.Invoke(new RoadPriceDiscountChangedEventArgs());
                    break;
                case AttributeEnum.TilePriceDiscount:
                    _tilePriceDiscountStatus.AttributeValueChanged(newValue);
                    _missionMessenger.Invoke(new TilePriceDiscountChangedEventArgs());
                    break;
                case AttributeEnum.SpellPriceDiscount:
                    _spellPriceDiscountStatus.AttributeValueChanged(newValue);
                    _missionMessenger.Invoke(new SpellPriceDiscountChangedEventArgs());
                    break;
                case AttributeEnum.NomadLandPriceDiscount:
                    _nomadLandPriceDiscountStatus.AttributeValueChanged(newValue);
                    _missionMessenger.Invoke(new NomadLandPriceDiscountChangedEventArgs());
                    break;
                case AttributeEnum.FatiguePerShuffle:
                    _fatiguePerShuffle = newValue;
                    break;
            }
        }

        public override void AttributeIntegerCurrentValueChanged(AttributeEnum attributeCode, int newValue, int oldCurrentValue)
        {
            base.AttributeIntegerCurrentValueChanged(attributeCode, newValue, oldCurrentValue);

            // Fatigue is tracked by its current value rather than its base value, so its status is
            // refreshed here and its event carries both the new and the previous current value.
            if (attributeCode == AttributeEnum.Fatigue)
            {
                _fatigueStatus.AttributeValueChanged(newValue);
                _missionMessenger.Invoke(new FatigueChangedEventArgs(newValue, oldCurrentValue));
            }
        }

	    public override void AttributeFloatValueChanged(AttributeEnum attributeCode, float newValue, float oldValue)
	    {
	        base.AttributeFloatValueChanged(attributeCode, newValue, oldValue);

	        // DamagePercentOnCastSpell is the only float attribute handled here, and its status is
	        // refreshed without any event.
	        if (attributeCode == AttributeEnum.DamagePercentOnCastSpell)
	        {
	            _damagePercentOnCastSpellStatus.AttributeValueChanged(newValue);
	        }
	    }

	    public void IncreaseFatigueOnShuffle()
        {
            // Changes fatigue's current value by the cached per-shuffle amount. The fatigue status
            // and event are updated in AttributeIntegerCurrentValueChanged, not here.
            AttributeBlock.ChangeAttributeCurrentValue(AttributeEnum.Fatigue, _fatiguePerShuffle);
        }
    }
}
