/*
 * States of the default warrior, covering idle, going home, chasing, fighting, stun, death and
 * waiting to resurrect.
 */
namespace Orx.Core.Domain.Units.DefaultWarriorBehaviour
{
    public enum DefaultWarriorStateCode
    {
        Idle,
        GoingHome,
        ChasingSquad,
        ChasingTarget,
        NoPath,
        Fighting,
        Stunned,
        Dead,
        WaitingToResurrect
    }
}
