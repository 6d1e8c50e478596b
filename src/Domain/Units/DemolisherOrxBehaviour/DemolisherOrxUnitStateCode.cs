/*
 * Demolisher orx states: the same set as trojan, but SpawningSquad comes last, so the numeric
 * values differ.
 */
namespace Orx.Core.Domain.Units.DemolisherOrxBehaviour
{
    public enum DemolisherOrxUnitStateCode
    {
        Approaching,
        ChasingSquad,
        ChasingTarget,
        NoPath,
        Stunned,
        WaitingToResurrect,
        SpawningSquad
    }
}
