/*
 * Declares one action an answer runs, with a translated description and StartAction to carry it
 * out.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IAnswerAction
    {
        string AnswerActionDescriptionTranslation { get; }
        void StartAction();
    }
}
