/*
 * Lists the buff kinds reported through IBuffData.BuffType, with Undefined as the zero value, so a
 * default BuffType is Undefined.
 */
using Orx.Core.Domain.Buffs;

namespace Orx.Core.Domain.Enums
{
    public enum BuffType
    {
        Undefined, 
        PerkBuff,
        BuffingBuff,
        PoisonBuff,
        CommanderBuff,
        ShadowAmulet,
        Insurance,
        Motivation,
        NeuroCommanderBuff,
        RecruiterCommanderBuff,
        BastionRevenge,
        BastionBrander,
        Fragility
    }
}
