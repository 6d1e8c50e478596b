/*
 * Serializable answer with a title, a description translation key and an ordered list of actions;
 * it does no validation.
 */
using System;
using System.Collections.Generic;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class AnswerModel
    {
        public string Title { get; set; }
        public string DescriptionTranslation { get; set; }
        public List<AnswerActionModel> Actions { get; set; }
    }
}
