/*
 * Grants an entity a ready-made perk for as long as the buff exists. The perk is added in the
 * constructor and the same instance is removed in Dispose. Its tick and day-cycle hooks do
 * nothing, it never raises OnEnded, and combining throws.
 */
namespace Orx.Core.Domain.Buffs
{
    using System;
    using System.Collections.Generic;
    using Interfaces;

    public class MotivationBuff : IBuff
    {
        private readonly MotivationBuffData _motivationBuffData;
        private readonly IEntityToBuff _entity;

        /// <inheritdoc />
        public string BuffGroupCode => _motivationBuffData.BuffGroupCode;

        /// <inheritdoc />
        public int? SinglePriority => _motivationBuffData.SinglePriority;

        /// <inheritdoc />
        public string StatusItemCode => null;

        /// <inheritdoc />
        public string EffectPrefabName => null;

        /// <inheritdoc />
        public event EventHandler<EventArgs> OnEnded;

        public MotivationBuff(MotivationBuffData motivationBuffData, IEntityToBuff entity)
        {
            _motivationBuffData = motivationBuffData;
            _entity = entity;
            // Applied at construction, so creating the buff is enough to affect the entity.
            _entity.AddPerk(_motivationBuffData.MotivationPerk);
        }

        /// <inheritdoc />
        public void OnDawnStarted()
        {
        }

        /// <inheritdoc />
        public void OnDuskStarted()
        {
        }

        /// <inheritdoc />
        public void OnTick(float deltaTime)
        {
        }

        /// <inheritdoc />
        public void Combine(IBuffData buff) => throw new NotSupportedException();

        /// <inheritdoc />
        public void CombineAreaBuffs(List<IBuffData> allAreaBuffs) => throw new NotSupportedException();

        public void Dispose()
        {
            // Removes the same perk instance held by the data, so it takes away exactly what the
            // constructor added.
            _entity.RemovePerk(_motivationBuffData.MotivationPerk);
        }
    }
}
