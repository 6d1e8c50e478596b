/*
 * Lists life states: alive, waiting to resurrect, and dead.
 */
namespace Orx.Core.Domain.Enums
{
    public enum AliveState
    {
        Alive,

        WaitingToResurrect,
        Dead
    }
}
