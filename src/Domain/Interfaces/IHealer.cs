/*
 * Lets a healer treat a target and check that the target is within follow range.
 */
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IHealer
    {
        float HealFollowRange { get; }
        HealType HealType { get; }
        void Doctor(IHealTarget healTarget);
        bool TargetIsInHealFollowRange();
    }
}
