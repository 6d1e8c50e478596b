/*
 * Enchant definition keyed by EnchantCode. It carries two images, translation keys, string
 * settings and a flag that excludes it from rewards. Its Validate checks nothing.
 */
using System;
using System.Collections.Generic;

using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class EnchantModel : IEntityModel<EnchantCode>
    {
        public EnchantCode Code { get; set; }

        public string Image { get; set; }

        public string ImageError { get; set; }

        public string TitleTranslation { get; set; }

        public string DescriptionTranslation { get; set; }

        public bool ExcludeFromRewards { get; set; }

        public Dictionary<string, string> Settings { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
