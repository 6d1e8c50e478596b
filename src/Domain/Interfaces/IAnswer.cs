/*
 * Declares an answer option with a title, a description, the actions it triggers and a hover card
 * code.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IAnswer
    {
        string Title { get; }
        string Description { get; }
        IAnswerAction[] Actions { get; }
        string HoverCardCode { get; }
    }
}
