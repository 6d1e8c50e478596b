/*
 * Heal description for vampire healing: it stores the source and amount, reports HealType.Vampire,
 * and fixes the rest to neutral, zero range, no area and no chaining.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.HealInfos
{
    public class VampireHealInfo : BaseHealInfo, IHealInfo
    {
        public IHealSource HealSource { get; }
        public HealType HealType => HealType.Vampire;
        public Element Element => Element.Neutral;
        public float HealRpm => 0f;
        public float HealRange => 0f;
        public float AoeRange => 0f;
        public bool IsAoe => false;

        public int ChainCount => 0;

        public VampireHealInfo(IHealSource healSource, int heal) : base(heal)
        {
            HealSource = healSource;
        }
    }
}
