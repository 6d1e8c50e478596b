/*
 * Lists quest progress: in progress, reward ready, completed.
 */
namespace Orx.Core.Domain.Enums
{
    public enum QuestState
    {
        InProgress,
        RewardReady,
        Completed
    }
}
