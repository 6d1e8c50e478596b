/*
 * States of the trojan orx unit, with SpawningSquad where the default orx has Fighting.
 */
namespace Orx.Core.Domain.Units.DefaultOrx
{
    public enum TrojanOrxUnitStateCode
    {
        Approaching,
        ChasingSquad,
        ChasingTarget,
        NoPath,
        SpawningSquad,
        Stunned,
        WaitingToResurrect
    }
}
