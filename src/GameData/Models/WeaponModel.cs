/*
 * Describes a weapon: translation keys, tier, image, camp code and target tags. Validate only
 * checks that an image name is set.
 */
using System;
using UnityEngine;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class WeaponModel : IEntityModel, IEntityModel<string>
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public int Tier { get; set; }
        public string Image { get; set; }
        public string CampCode { get; set; }
        public string[] TargetTags { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
            // Logs when Image is null or empty but does not throw, so loading continues.
            if (string.IsNullOrEmpty(Image))
            {
                Debug.LogError(GetType().Name + " " + Code + ": DictateImage is EMPTY!");
            }
        }
    }
}
