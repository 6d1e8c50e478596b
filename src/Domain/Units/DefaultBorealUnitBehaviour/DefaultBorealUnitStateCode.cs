/*
 * States of the default boreal unit, ranging from idle and shopping to fighting, death, treasure
 * collection and relic delivery; Idle is zero.
 */
namespace Orx.Core.Domain.Units.DefaultBorealUnitBehaviour
{
    public enum DefaultBorealUnitStateCode
    {
        Idle,
        GoingHome,
        GoingToShop,
        ChasingTarget,
        NoPath,
        Fighting,
        Stunned,
        Dead,
        WaitingToResurrect,
        CollectingTreasure,
        DeliveringRelic,
    }
}
