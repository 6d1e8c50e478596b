/*
 * Idle warrior states: no chasing or fighting, only idle, going home, no path, stun, death and
 * waiting to resurrect.
 */
namespace Orx.Core.Domain.Units.IdleWarriorBehaviour
{
    public enum IdleWarriorStateCode
    {
        Idle,
        GoingHome,
        NoPath,
        Stunned,
        Dead,
        WaitingToResurrect
    }
}
