/*
 * Names the four berserk giga orx states; ApproachingState is value zero.
 */
namespace Orx.Core.Domain.Units.BerserkGigaOrxBehavior
{
    public enum BerserkGigaOrxUnitStateCode
    {
        ApproachingState,
        AttackTarget,
        Transformation,
        WaitingToResurrect
    }
}
