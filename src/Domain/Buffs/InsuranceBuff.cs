/*
 * Pays gold for lost buildings. While the buff is registered, each BuildingDestroyed mission event
 * sends a delayed-gold request for a fixed amount at the center point. The amount is read once
 * from the buff model's settings. The event subscription is made in the constructor and removed in
 * Disposed. The buff signals its end at dawn or dusk when the model asks for it, and it can't be
 * combined.
 */
namespace Orx.Core.Domain.Buffs
{
    using System;
    using System.Collections.Generic;
    using EventArguments;
    using GameData.Enums;
    using Messengers;
    using Orx.Core.Common;
    using Orx.Core.GameData.Models;

    public class InsuranceBuff : BaseEntity, IBuff, IMissionEventConsumer<BuildingDestroyedEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly BuffModel _buffModel;
        private readonly int _goldPerDestroyedBuilding;

        /// <inheritdoc />
        public string BuffGroupCode => _buffModel.BuffGroupCode;

        /// <inheritdoc />
        public int? SinglePriority => _buffModel.SinglePriority;

        /// <inheritdoc />
        public string StatusItemCode => _buffModel.StatusItemCode;

        /// <inheritdoc />
        public string EffectPrefabName => _buffModel.BuffGroupModel.EffectPrefabName;

        /// <inheritdoc />
        public event EventHandler<EventArgs> OnEnded;

        public InsuranceBuff(InsuranceBuffData buffData, MissionMessenger missionMessenger)
        {
            _missionMessenger = missionMessenger;
            _buffModel = buffData.Model;

            // Parsed before registering, so a missing or non-integer setting fails construction
            // before any event can arrive.
            _goldPerDestroyedBuilding = int.Parse(_buffModel.Settings["GoldPerDestroyedBuilding"]);
            _missionMessenger.Register<BuildingDestroyedEventArgs>(MissionEvent.BuildingDestroyed, this);
        }

        public void Consume(BuildingDestroyedEventArgs eventArgs)
        {
            // Which building was destroyed is ignored; every event pays the same amount.
            _missionMessenger.Invoke(new RequestDelayedGoldEventArgs(_goldPerDestroyedBuilding, Point.Center));
        }

        /// <inheritdoc />
        public void OnDawnStarted()
        {
            if (_buffModel.DeactivateOnDawn)
            {
                OnEnded?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc />
        public void OnDuskStarted()
        {
            if (_buffModel.DeactivateOnDusk)
            {
                OnEnded?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc />
        public void OnTick(float deltaTime)
        {
        }

        /// <inheritdoc />
        public void Combine(IBuffData buff) => throw new NotSupportedException();

        /// <inheritdoc />
        public void CombineAreaBuffs(List<IBuffData> allAreaBuffs) => throw new NotSupportedException();

        protected override void Disposed()
        {
            base.Disposed();
            // Without this removal, the messenger would keep delivering building events to a
            // disposed buff.
            _missionMessenger.Remove(MissionEvent.BuildingDestroyed, this);
        }
    }
}
