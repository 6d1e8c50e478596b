/*
 * Serializable description of one language, keyed by Code in LocalizationDataManager.Languages.
 */
using System;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.LocalizationData
{
    [Serializable]
    public class LanguageModel : IModel
    {
        public string Code { get; set; }
        public string Title { get; set; }
        public string OptionName { get; set; }
    }
}
