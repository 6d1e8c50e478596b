/*
 * Lists question kinds (default, reward, advisor), as read through IQuestion.Type.
 */
namespace Orx.Core.Domain.Enums
{
    public enum QuestionType
    {
        Default,
        Reward,
        Advisor
    }
}
