/*
 * No-op answer action with no description; the factory uses it when a random reward offers no
 * card.
 */
namespace Orx.Core.Domain.AnswerActions
{
    using Interfaces;

    public class DoNothingAnswerAction : IAnswerAction
    {
        public string AnswerActionDescriptionTranslation => null;
        public void StartAction()
        {
        }
    }
}
