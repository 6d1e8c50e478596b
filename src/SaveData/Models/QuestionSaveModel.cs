/*
 * Converts domain questions and their answers into serializable records that keep a question's
 * code, whether it was passed, and each answer's card code.
 */
using System;
using Orx.Core.Domain;
using Orx.Core.Domain.Answers;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class AnswerSaveModel : ISaveModel
    {
        public string CardCode { get; set; }

        public AnswerSaveModel()
        {
        }

        /// <summary>
        /// Only the two known answer types supply a card code. Any other type, or a null answer,
        /// matches no case, so CardCode stays null.
        /// </summary>
        public AnswerSaveModel(IAnswer answer)
        {
            switch (answer)
            {
                case AddCardAnswer addCardAnswer:
                    CardCode = addCardAnswer.CardCode;
                    break;
                case DefaultAnswer defaultAnswer:
                    CardCode = defaultAnswer.CardCode;
                    break;
            }
        }
    }

    [Serializable]
    public class QuestionSaveModel : ISaveModel
    {
        public string Code { get; set; }
        public bool IsPassed { get; set; }
        public AnswerSaveModel[] Answers { get; set; }

        public QuestionSaveModel()
        {
        }

        /// <summary>
        /// Answers are copied by index, so their order in the save matches the question's. A null
        /// Answers array would throw here.
        /// </summary>
        public QuestionSaveModel(IQuestion question)
        {
            Code = question.Code;
            IsPassed = question.IsPassed;
            Answers = new AnswerSaveModel[question.Answers.Length];
            for (var i = 0; i < question.Answers.Length; i++)
            {
                Answers[i] = new AnswerSaveModel(question.Answers[i]);
            }
        }
    }
}
