/*
 * Enchant node definition with translation keys and a node view code; its Validate checks nothing.
 */
using System;

using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class EnchantNodeModel : IEntityModel
    {
        public string Code { get; set; }

        public string TitleTranslation { get; set; }

        public string DescriptionTranslation { get; set; }

        public string NodeViewCode { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
