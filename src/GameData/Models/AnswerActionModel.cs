/*
 * Serializable answer action made of an action type, a description translation key and free-form
 * string settings, with no validation.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Enums;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class AnswerActionModel
    {
        public AnswerActionType Type  { get; set; }
        public string AnswerActionDescriptionTranslation { get; set; }
        public Dictionary<string, string> Settings { get; set; }
    }
}
