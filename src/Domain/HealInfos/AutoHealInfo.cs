/*
 * Heal description for automatic healing: only the source and amount vary, and every other
 * property is fixed to neutral, zero range, no area and no chaining.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.HealInfos
{
    public class AutoHealInfo : BaseHealInfo, IHealInfo
    {
        public IHealSource HealSource { get; }
        public HealType HealType => HealType.Auto;
        public Element Element => Element.Neutral;
        public float HealRpm => 0f;
        public float HealRange => 0f;
        public float AoeRange => 0f;
        public bool IsAoe => false;

        public int ChainCount => 0;

        public AutoHealInfo(IHealSource healSource, int heal) : base(heal)
        {
            HealSource = healSource;
        }
    }
}
