/*
 * Deals poison damage to an entity in a fixed number of strikes spaced by a fixed interval, driven
 * by OnTick calls from its owner. The damage description is built once from PoisonBuffData and
 * reused for every strike. OnEnded is raised when the last strike has landed. Day and night
 * changes are ignored, and combining with other buffs always throws.
 */
using System;
using JetBrains.Annotations;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Buffs
{
    public class PoisonBuff : IBuff, IDisposable
    {
        private readonly IDamageable _entity;
        private readonly PoisonDamageInfo _poisonDamageInfo;
        private readonly float _tickTimeSec;

        private float _timeLeft;
        private int _ticksLeft;

        public string BuffGroupCode { get; }

        public int? SinglePriority => throw new NotSupportedException();

        public string StatusItemCode => null;
        public string EffectPrefabName { get; }

        [CanBeNull]
        public event EventHandler<EventArgs> OnEnded;

        public PoisonBuff([NotNull] PoisonBuffData buffData, [NotNull] IDamageable entity)
        {
            _entity = entity;
            BuffGroupCode = buffData.BuffGroupCode;
            EffectPrefabName = buffData.EffectPrefabName;
            var damagePerTick = buffData.DamagePerTick;
            _tickTimeSec = buffData.TickTimeSec;
            _ticksLeft = buffData.TickCount;
            // Starting at zero makes the first OnTick strike at once.
            _timeLeft = 0;
            _poisonDamageInfo = new PoisonDamageInfo(damagePerTick, buffData.HealthDrain,
                                                     buffData.AddBuffOnDamage, buffData.DamageSource,
                                                     buffData.DefencePenetration, buffData.DefenceIgnore,
                                                     buffData.InstantKillChance);
        }

        public void OnDawnStarted() { }
        public void OnDuskStarted() { }

        /// <summary>
        /// At most one strike happens per call, and the timer is reset to the full interval rather
        /// than carrying over the excess. For example, with 3 ticks every 2 s and 0.5 s frames,
        /// strikes land at the first frame and then about every 2 s, and OnEnded follows the third
        /// strike.
        /// </summary>
        public void OnTick(float deltaTime)
        {
            _timeLeft -= deltaTime;
            if (_timeLeft <= 0)
            {
                Strike();
                _ticksLeft--;
                _timeLeft = _tickTimeSec;

                if (_ticksLeft <= 0)
                {
                    OnEnded?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public void Combine(IBuffData buff) => throw new NotSupportedException();
        public void CombineAreaBuffs(System.Collections.Generic.List<IBuffData> allAreaBuffs) => throw new NotSupportedException();

        private void Strike()
        {
            _entity.Damage(_poisonDamageInfo);
        }

        public void Dispose() { }
    }
}
