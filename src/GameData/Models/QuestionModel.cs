/*
 * Question entry whose rules depend on QuestionType. Default questions carry their own answers,
 * while reward and advisor questions take a reward code from Settings and have no answers.
 * Validate logs each broken rule and goes on.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class QuestionModel : IEntityModel
    {
        public string Code { get; set; }
        public string TitleTranslationKey { get; set; }
        public string DescriptionTranslationKey { get; set; }
        public QuestionType QuestionType { get; set; }
        public string Image { get; set; }
        public List<AnswerModel> Answers { get; set; }
        public List<RequirementModel> Requirements { get; set; }
        /// <summary>
        /// If Type = 1, 2 than settings should contain rewardCode key.
        /// </summary>
        public Dictionary<string, string> Settings { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
            // Types not listed here are not checked.
            switch (QuestionType)
            {
                case QuestionType.Default:
                {
                    // Default questions need one to three answers; zero or four answers log an
                    // error.
                    if (Answers.Count <= 0 || Answers.Count > 3)
                    {
                        UnityEngine.Debug.LogError(GetType().Name + " '" + Code + "' - Wrong answers count! Correct range (1-3)");
                    }
                    break;
                }
                
                case QuestionType.Reward:
                case QuestionType.Advisor:
                {
                    // Both reward-style types share this case, so each needs the rewardCode key in
                    // Settings.
                    if (!Settings.ContainsKey("rewardCode"))
                    {
                        UnityEngine.Debug.LogError(GetType().Name + " '" + Code + "' - Missing 'RewardCode' in settings!");
                    }

                    // Null or empty Answers pass; any supplied answer is an error for these types.
                    if (Answers != null && Answers.Count > 0)
                    {
                        UnityEngine.Debug.LogError(GetType().Name + " '" + Code + "' - Can't have answers! Answers generation automatically");
                    }
                    break;
                }
            }
        }
    }
}
