/*
 * Notification entry with a title, description and image; Validate only logs an error when Code is
 * null or empty, so the other fields may be blank.
 */
using System;
using Orx.Core.GameData.Factories;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class NotifyMessageModel : IEntityModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
            if(string.IsNullOrEmpty(Code))
            {
                Debug.LogError(GetType().Name + " - Field 'Code' is EMPTY!");
            }
        }
    }
}
