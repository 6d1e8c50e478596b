/*
 * Heal amount with no source and an undefined heal type. Reading HealRpm, HealRange, AoeRange or
 * IsAoe throws NotSupportedException, so code that handles it should read only Heal, HealType,
 * Element, ChainCount and HealSource, which is null.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.HealInfos
{
    public class TrueHealInfo : BaseHealInfo, IHealInfo
    {
        public HealType HealType => HealType.Undefined;
        public Element Element => Element.Neutral;
        public float HealRpm => throw new NotSupportedException();
        public float HealRange => throw new NotSupportedException();
        public float AoeRange => throw new NotSupportedException();
        public bool IsAoe => throw new NotSupportedException();

        public int ChainCount => 0;

        public IHealSource HealSource => null;

        public TrueHealInfo(int heal) : base(heal)
        {
        }
    }
}
