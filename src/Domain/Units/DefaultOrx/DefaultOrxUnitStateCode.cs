/*
 * States of the default orx unit; unlike the boreal enums it has no Dead member but does add
 * Hanging.
 */
namespace Orx.Core.Domain.Units.DefaultOrx
{
    public enum DefaultOrxUnitStateCode
    {
        Approaching,
        ChasingSquad,
        ChasingTarget,
        NoPath,
        Fighting,
        Stunned,
        WaitingToResurrect,
        Hanging
    }
}
