/*
 * States of the fortified warrior, which places Preparing and Aiming before Fighting.
 */
namespace Orx.Core.Domain.Units.FortifiedWarriorBehaviour
{
    public enum FortifiedWarriorStateCode
    {
        Idle,
        Preparing,
        Aiming,
        Fighting,
        Stunned,
        Dead,
        GoingHome,
        WaitingToResurrect
    }
}
