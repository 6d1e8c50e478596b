/*
 * Supplies a fixed, adjustable amount of gold every tick without holding any stock: ProduceGold
 * does nothing, and GetGoldInNextTick returns whatever SetGoldPerTick last set.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain
{
    public class TickGoldGenerator : BaseDomainEntity, IGoldGenerator
    {
        private int _goldPerTick;

        public TickGoldGenerator(
            int goldCount
        ) : base(EntityType.GoldGenerator)
        {
            _goldPerTick = goldCount;
        }

        /// <summary>
        /// Nothing is deducted, so this generator never runs out.
        /// </summary>
        public void ProduceGold()
        {
        }
        
        public void SetGoldPerTick(int newValue)
        {
            _goldPerTick = newValue;
        }

        public int GetGoldInNextTick()
        {
            return _goldPerTick;
        }
    }
}
