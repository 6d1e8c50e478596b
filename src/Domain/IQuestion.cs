/*
 * Declares a question with text keys, image, type and answers. FinishQuestion takes the chosen
 * answer's index, and IsPassed reports completion.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain
{
    public interface IQuestion
    {
        string Code { get; }
        string TitleKey { get; }
        string DescriptionKey { get; }
        string Image { get; }
        QuestionType Type { get; }
        IAnswer[] Answers { get; }
        bool IsPassed { get; }

        void FinishQuestion(int answerIndex);
    }
}
