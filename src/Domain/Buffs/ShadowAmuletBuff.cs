/*
 * Grants a perk buff to an entity whenever it is invisible, and takes it away when this buff is
 * disposed. The constructor applies it at once if the entity is already invisible, then listens
 * for visibility changes. Only changes into invisibility act, so turning visible leaves the
 * granted buff in place. The grant reaches the entity only if the entity also accepts buffs.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Buffs
{
    public class ShadowAmuletBuff : IBuff
    {
        private readonly ShadowAmuletBuffData _shadowAmuletBuffData;
        /// <summary>
        /// The buff to grant, resolved once from the code in the data.
        /// </summary>
        private readonly BuffModel _buffToUseModel;
        private readonly IInvisibleEntity _invisibleEntity;

        public string BuffGroupCode => _shadowAmuletBuffData.BuffGroupCode;
        public int? SinglePriority => _shadowAmuletBuffData.SinglePriority;
        public event EventHandler<EventArgs> OnEnded;

        public string StatusItemCode => null;
        public string EffectPrefabName => null;

        public ShadowAmuletBuff(ShadowAmuletBuffData shadowAmuletBuffData, IInvisibleEntity entity, IGameDataManager gameDataManager)
        {
            _shadowAmuletBuffData = shadowAmuletBuffData;
            _buffToUseModel = gameDataManager.Buffs.GetItem(shadowAmuletBuffData.BuffToUseCode);

            _invisibleEntity = entity;
            if (_invisibleEntity.IsInvisible)
            {
                AddDamageBuffToUnit();
            }

            _invisibleEntity.OnInvisibleChanged += OnEntityInvisibleChanged;
        }

        public void OnDawnStarted()
        {
        }

        public void OnDuskStarted()
        {
        }

        public void OnTick(float deltaTime)
        {
        }
        private void OnEntityInvisibleChanged()
        {
            if(_invisibleEntity.IsInvisible)
            {
                AddDamageBuffToUnit();
            }
        }

        private void AddDamageBuffToUnit()
        {
            if(_invisibleEntity is IEntityWithBuffs entityWithBuffsToUpdate)
            {
                // A fresh buff data is added on each turn to invisible; how repeats combine is
                // left to the entity and the group's stack mode.
                entityWithBuffsToUpdate.AddBuff(new PerkBuffData(_buffToUseModel));
            }
        }


        public void Combine(IBuffData buff)
        {
            throw new NotSupportedException();
        }

        public void CombineAreaBuffs(List<IBuffData> allAreaBuffs)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            if (_invisibleEntity is IEntityWithBuffs entityWithBuffsToUpdate)
            {
                // Removes by the granted buff's group code, so it clears that buff no matter which
                // grant put it there.
                entityWithBuffsToUpdate.RemoveBuff(_buffToUseModel.BuffGroupModel.Code);
            }

            _invisibleEntity.OnInvisibleChanged -= OnEntityInvisibleChanged;
        }
    }
}
