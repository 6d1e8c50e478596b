/*
 * Holds the heal amount shared by all heal infos. ReduceHeal rescales it in place through
 * MathHelper.MultIntWithoutOverflow, so repeated calls compound.
 */
using Orx.Core.Common.Helpers;

namespace Orx.Core.Domain.HealInfos
{
    public abstract class BaseHealInfo
    {
        public int Heal { get; private set; }

        protected BaseHealInfo(int heal)
        {
            Heal = heal;
        }

        public void ReduceHeal(float multiplier)
        {
            Heal = MathHelper.MultIntWithoutOverflow(Heal, multiplier);
        }
    }
}
