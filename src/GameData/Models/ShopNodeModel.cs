/*
 * Describes one shop node: translation keys, a view code, a card count, and a dictionary mapping
 * card codes to integers. Validate is empty, so CardCount and Cards are never checked against each
 * other.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class ShopNodeModel : IEntityModel, IEntityModel<string>
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }

        public string NodeViewCode { get; set; }

        public int CardCount { get; set; }
        public Dictionary<string, int> Cards { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
