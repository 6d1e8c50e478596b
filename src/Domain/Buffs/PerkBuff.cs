/*
 * Adds a perk to an entity on construction, removes it on Dispose, and raises OnEnded when any of
 * its end conditions is met. A buff can end at dawn, at dusk, after a number of seconds counted
 * down by OnTick, or after a number of strikes when the entity is a damage source. OnEnded only
 * signals; the perk stays on the entity until Dispose runs.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain.Buffs
{
    public class PerkBuff : IBuff
    {
        private readonly IEntityWithPerks _entity;
        private readonly PerkBuffData _perkBuffData;
        private readonly Perk _perk;
        /// <summary>
        /// True only when the data gives a duration; without one, OnTick does nothing and the buff
        /// never ends by time.
        /// </summary>
        private readonly bool _expireByTime;

        private float _timeLeft;
        private int _hitsLeft;

        public string BuffGroupCode => _perkBuffData.BuffGroupCode;
        public int? SinglePriority => _perkBuffData.SinglePriority;
        public string StatusItemCode => _perkBuffData.StatusItemCode;
        public string EffectPrefabName => _perkBuffData.EffectPrefabName;

        public event EventHandler<EventArgs> OnEnded;

        public PerkBuff(IEntityWithPerks entity, PerkBuffData perkBuffData, IPerkService perkService)
        {
            _entity = entity;
            _perkBuffData = perkBuffData;
            _expireByTime = _perkBuffData.DeactivateInSec.HasValue;
            _timeLeft = _perkBuffData.DeactivateInSec ?? 0;
            _perk = perkService.GetPerk(_perkBuffData.PerkCode);
            _entity.AddPerk(_perk);

            // Hit counting needs both a hit limit and an entity that raises strikes; otherwise
            // hits are ignored.
            if (_perkBuffData.DeactivateAfterHits.HasValue 
                && _entity is IDamageSource damageSource)
            {
                _hitsLeft = _perkBuffData.DeactivateAfterHits.Value;
                damageSource.OnStrike += OnEntityStrike;
            }
        }

        public void OnDawnStarted()
        {
            if (_perkBuffData.DeactivateOnDawn)
            {
                OnEnded?.Invoke(this, EventArgs.Empty);
            }
        }

        public void OnDuskStarted()
        {
            if (_perkBuffData.DeactivateOnDusk)
            {
                OnEnded?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnEntityStrike(object sender, StrikeEventArgs e)
        {
            // With a limit of 3, the count goes 3, 2, 1, 0 and OnEnded fires on the third strike.
            _hitsLeft--;

            if (_hitsLeft <= 0)
            {
                OnEnded?.Invoke(this, EventArgs.Empty);
            }
        }

        public void OnTick(float deltaTime)
        {
            if (!_expireByTime)
            {
                return;
            }

            _timeLeft -= deltaTime;

            if (_timeLeft <= 0)
            {
                OnEnded?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Combine(IBuffData buffData)
        {
            // Extends the remaining time: 2 seconds left plus an incoming 10 gives 12. The
            // incoming data must be a PerkBuffData with a duration, or the cast or .Value throws.
            var customBuffData = (PerkBuffData)buffData;

            _timeLeft += customBuffData.DeactivateInSec.Value;
        }

        public void CombineAreaBuffs(List<IBuffData> allAreaBuffs)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            _entity.RemovePerk(_perk);

            if (_entity is IDamageSource damageSource)
            {
                damageSource.OnStrike -= OnEntityStrike;
            }
        }
    }
}
