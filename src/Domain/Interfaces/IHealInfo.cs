/*
 * Carries a heal's amount, type, element, rate, ranges, area and chain settings and its source,
 * and lets the amount be reduced by a multiplier.
 */
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IHealInfo 
    {
        int Heal { get; }
        HealType HealType { get; }
        Element Element { get;}
        
        float HealRpm {get; }
        float HealRange { get; }
        float AoeRange { get; }
        bool IsAoe { get; }
        int ChainCount { get; }
        
        IHealSource HealSource { get;  }

        void ReduceHeal(float multiplier);
    }
}
