/*
 * Serializable key and value pair read from a language's translation file.
 */
using System;
namespace Orx.Core.LocalizationData
{
    [Serializable]
    public class TranslationModel
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
