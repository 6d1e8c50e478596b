/*
 * Serializable root holding the language list that LocalizationDataManager.Init loads.
 */
using System;
using System.Collections.Generic;

namespace Orx.Core.LocalizationData
{
    [Serializable]
    public class LocalizationDataContainer
    {
        public List<LanguageModel> Languages { get; set; }
    }
}
