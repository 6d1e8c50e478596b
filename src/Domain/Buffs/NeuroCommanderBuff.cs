/*
 * Attaches a neuro perk to an entity through a NeuroBlock for as long as the buff lives. The
 * constructor builds the block and sets up the entity with the perk named by the commander buff.
 * Combine swaps in the perk of a newer buff of the same group, and Dispose hands teardown to the
 * block.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain.Buffs
{
    public class NeuroCommanderBuff : IBuff
    {
        private readonly NeuroBlock _neuroBlock;
        private readonly INeuroObserver _neuroObserver;
        private readonly IPerkService _perkService;

        public string BuffGroupCode { get; }
        public int? SinglePriority => throw new NotSupportedException();
        public event EventHandler<EventArgs> OnEnded;

        public string StatusItemCode => null;
        public string EffectPrefabName => null;

        public NeuroCommanderBuff(NeuroCommanderBuffData buffData, IPerkService perkService, INeuroObserver neuroObserver)
        {
            BuffGroupCode = buffData.BuffGroupCode;
            _neuroObserver = neuroObserver;
            _perkService = perkService;
            _neuroBlock = new NeuroBlock(buffData.Entity, neuroObserver);

            var perk = perkService.GetPerk(buffData.NeuroPerkCode);
            _neuroBlock.SetUpNeuroEntity(perk);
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

        public void Combine(IBuffData buff)
        {
            // The cast throws InvalidCastException if data of another type reaches this group.
            var buffData = (NeuroCommanderBuffData)buff;

            var perk = _perkService.GetPerk(buffData.NeuroPerkCode);
            // Updates the existing block rather than building a new one.
            _neuroBlock.UpdateNeuroEntity(perk);
        }

        public void CombineAreaBuffs(List<IBuffData> allAreaBuffs)
        {
        }

        public void Dispose()
        {
            _neuroBlock.Dispose();
        }
    }
}
