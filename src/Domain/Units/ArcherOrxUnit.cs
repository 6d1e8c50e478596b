/*
 * Lets an archer unit daze its current target while that target is within a configurable range.
 * The unit adds a daze perk and shows a visual effect when the condition starts to hold, and
 * removes both when it stops. The check runs once at construction, again whenever the DazeRange
 * attribute changes, and again on every targeting tick. A flag remembers whether daze is on, so
 * the perk is added and removed only when that state changes.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.Domain.Units
{
    public sealed class ArcherOrxUnit : BaseOrxUnit, IDazedEntity
    {
        /// <summary>
        /// Looked up once by code in the constructor and reused for every activation, so the same
        /// perk instance is added and removed.
        /// </summary>
        private readonly Perk _dazedPerk;
        
        /// <summary>
        /// Stays null until SetEventsMediator runs, which is why the effect calls below use the
        /// null-conditional operator.
        /// </summary>
        private IUnitEventsMediator _unitMediator;
        
        /// <summary>
        /// A value of zero or less turns daze off entirely, because CanActivateDaze requires a
        /// positive range.
        /// </summary>
        private float _dazeRange;
        private bool _dazeIsActive;
        
        public bool DazeIsActive => _dazeIsActive;

        public ArcherOrxUnit(IUnitData unitData, Vector2 position, IUnitSquad unitSquad, List<Perk> clanPerks, FogService fogService,
            MissionMessenger missionMessenger, IGameDataManager gameDataManager, ITargetObserver targetObserver,
            RangeService rangeService, MissionStatisticService missionStatisticService, PathService pathService,
            ItemService itemService, IPerkService perkService, IDamageForwardService damageForwardService,
            ChainHitService chainHitService, IBuffFactory buffFactory, IBuffService buffService, RevealObserver revealObserver,
            DamageService damageService, TargetScanBlockFactory targetScanBlockFactory, ITickObserver tickObserver,
            IDeathObserver deathObserver) :
            base(unitData, position, unitSquad, true, fogService, missionMessenger, rangeService, gameDataManager,
                 targetObserver, missionStatisticService, itemService, perkService, damageForwardService, pathService,
                 chainHitService, buffFactory, buffService, revealObserver, damageService, targetScanBlockFactory,
                 tickObserver, deathObserver, clanPerks)
        {
            _dazedPerk = perkService.GetPerk("perk_daze");
            
            _dazeRange = AttributeBlock.GetAttributeValue<float>(AttributeEnum.DazeRange);
            
            // Runs before any mediator can be set, so a daze that activates here adds the perk but
            // draws no effect.
            RecalculateDaze();
        }

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);

            // The cast throws InvalidCastException if the mediator does not implement
            // IUnitEventsMediator.
            _unitMediator = (IUnitEventsMediator)mediator;
        }

        public override void AttributeFloatValueChanged(AttributeEnum attributeCode, float newValue, float oldValue)
        {
            base.AttributeFloatValueChanged(attributeCode, newValue, oldValue);
            
            switch (attributeCode)
            {
                case AttributeEnum.DazeRange:
                    _dazeRange = newValue;

                    // Re-checks right away so that a shrinking range turns daze off without
                    // waiting for the next tick.
                    RecalculateDaze();

                    break;
            }
        }

        protected override void OnUnitTargetingTicking(float gameSpeed, float deltaTime)
        {
            base.OnUnitTargetingTicking(gameSpeed, deltaTime);
            
            // Runs after the base tick, so it sees the Target and Distance the base update just
            // set.
            RecalculateDaze();
        }

        /// <summary>
        /// Only changes state on a transition. If daze is off and the condition now holds, it turns
        /// on. If daze is on and the condition fails, it turns off. Otherwise nothing happens, so
        /// the perk is never added twice.
        /// </summary>
        private void RecalculateDaze()
        {
            if (!_dazeIsActive)
            {
                if (CanActivateDaze())
                    ActivateDaze();

                return;
            }

            if (!CanActivateDaze())
                DeactivateDaze();
        }

        private bool CanActivateDaze()
        {
            // The range bound is inclusive. With range 3, a distance of 3 keeps daze on and 3.1
            // turns it off. Losing the target also ends it.
            return _dazeRange > 0 && Target != null && Distance <= _dazeRange;
        }

        private void ActivateDaze()
        {
            AddPerk(_dazedPerk);
            
            _unitMediator?.TryDrawEffect("buffEffects/daze_effect");
            
            // The flag is set last, after the perk and the effect have been applied.
            _dazeIsActive = true;
        }

        private void DeactivateDaze()
        {
            RemovePerk(_dazedPerk);
            
            _unitMediator?.HideEffect("buffEffects/daze_effect");
            
            _dazeIsActive = false;
        }
    }
}
