/*
 * Holds a tooltip's code plus description and title translation keys.
 */
using System;
using UnityEngine;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class TooltipsModel : IEntityModel, IEntityModel<string>
    {
        public string Code { get; set; }
        public string DescriptionTranslation { get; set; }
        public string TitleTranslation { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
            // Validate always throws NotSupportedException, so a validation pass over this model
            // stops there.
            throw new NotSupportedException();
        }
    }
}
