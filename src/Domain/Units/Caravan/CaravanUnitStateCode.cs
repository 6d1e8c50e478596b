/*
 * States of a caravan unit: waiting, moving and unloading around its loads, plus stunned, no path,
 * dead and waiting to resurrect.
 */
namespace Orx.Core.Domain.Units.Caravan
{
    public enum CaravanUnitStateCode
    {
        WaitingToLoad,
        WaitingToUnload,
        MovingToLoad,
        MovingToUnload,
        Unloading,
        Stunned,
        NoPath,
        Dead,
        WaitingToResurrect,
    }
}
