/*
 * Copies the amount, type, element, rate, ranges, area flag and source of an earlier heal info, so
 * a chained heal uses the same parameters, with ChainCount fixed at 0.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.HealInfos
{
    /// <summary>
    /// Chain HealInfo params copy first healInfo target
    /// </summary>
    public class ChainHealInfo : BaseHealInfo, IHealInfo
    {
        public HealType HealType { get; }
        public Element Element { get; }
        public float HealRpm { get; }
        public float HealRange { get; }
        public float AoeRange { get; }
        public bool IsAoe { get; }

        public int ChainCount => 0;

        public IHealSource HealSource { get; }

        /// <summary>
        /// Heal is copied as it stands at this moment, so a reduction already applied to the
        /// original carries over, but later reductions on either object stay separate.
        /// </summary>
        public ChainHealInfo(IHealInfo healInfo) : base(healInfo.Heal)
        {
            HealType = healInfo.HealType;
            Element = healInfo.Element;
            HealRpm = healInfo.HealRpm;
            HealRange = healInfo.HealRange;
            AoeRange = healInfo.AoeRange;
            IsAoe = healInfo.IsAoe;

            HealSource = healInfo.HealSource;
        }
    }
}
