/*
 * Serializable translation file for one language: its Code and its entries.
 */
using System;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.LocalizationData
{
    [Serializable]
    public class LocalizationModel : IModel
    {
        public string Code { get; set; }
        public TranslationModel[] Translations { get; set; }
    }
}
