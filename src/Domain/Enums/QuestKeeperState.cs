/*
 * Lists quest keeper states, from nothing to do, through quest and reward availability, to
 * finished or canceled.
 */
namespace Orx.Core.Domain.Enums
{
    public enum QuestKeeperState
    {
        NothingToDo,
        QuestAvailable,
        RewardsAvailable,
        RewardsUnavailable,
        KeeperIsFinished,
        Canceled,
        QuestAvailableInDanger
    }
}
