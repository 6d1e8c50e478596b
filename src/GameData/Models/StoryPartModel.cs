/*
 * Story part definition with the progress points needed to unseal it, a type, locked and unlocked
 * images, translation keys and settings.
 */
namespace Orx.Core.GameData.Models
{
    using System;
    using System.Collections.Generic;

    using Orx.Core.GameData.Enums;
    using Orx.Core.GameData.Interfaces;

    using UnityEngine;

    [Serializable]
    public class StoryPartModel : IEntityModel
    {
        public string Code { get; set; }

        public int ProgressPointsToUnseal { get; set; }

        public StoryPartType StoryPartType { get; set; }

        public string Image { get; set; }

        public string ImageLocked { get; set; }

        public string TitleTranslation { get; set; }

        public string DescriptionTranslation { get; set; }

        public string LoreTranslation { get; set; }

        public Dictionary<string, string> Settings { get; set; }

        /// <summary>
        /// Only Code is checked: a null or empty Code is logged, not thrown, and no other field is
        /// examined.
        /// </summary>
        public void Validate(IGameDataManager gameDataManager)
        {
            if(string.IsNullOrEmpty(Code))
            {
                Debug.LogError($"{GetType().Name} - Field 'Code' is EMPTY!");
            }
        }
    }
}
