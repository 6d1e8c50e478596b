/*
 * Describes a spell by code, SpellType, description key, an optional flat value and a
 * string-to-string settings dictionary. Validate is empty.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class SpellModel : IEntityModel, IEntityModel<string>
    {
        public string Code { get; set; }
        public SpellType SpellType { get; set; }
        public string DescriptionTranslation { get; set; }
        /// <summary>
        /// Nullable, so an absent value stays null rather than becoming 0.
        /// </summary>
        public float? AddFlat { get; set; }
        public Dictionary<string, string> Settings { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
