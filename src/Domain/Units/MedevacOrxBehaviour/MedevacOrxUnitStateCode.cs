/*
 * States of the medevac orx unit, which follows and heals as well as fighting.
 */
namespace Orx.Core.Domain.Units.MedevacOrxBehaviour
{
    public enum MedevacOrxUnitStateCode
    {
        ChasingTarget,
        FollowTarget,
        Healing,
        Fighting,
        Stunned,
        WaitingToResurrect,
    }
}
