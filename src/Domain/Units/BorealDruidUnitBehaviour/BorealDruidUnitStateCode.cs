/*
 * Extends the default boreal states with Healing, ChasingAndHealing and Following. These sit
 * mid-list, so numeric values differ from the default boreal enum.
 */
namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour
{
    public enum BorealDruidUnitStateCode
    {
        Idle,
        GoingHome,
        GoingToShop,
        ChasingTarget,
        NoPath,
        Fighting,
        Healing,
        ChasingAndHealing,
        Following,
        Stunned,
        Dead,
        WaitingToResurrect,
        CollectingTreasure,
        DeliveringRelic,
    }
}
