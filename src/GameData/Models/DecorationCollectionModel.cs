/*
 * Decoration collection entry with sprite names and an appearance percentage; Validate only checks
 * that Images is set, so AppearPercent is accepted at any value.
 */
using System;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class DecorationCollectionModel : IEntityModel
    {
        /// <summary>
        /// Unique code.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Sprite names.
        /// </summary>
        public string[] Images { get; set; }

        public int AppearPercent { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
            if (Images == null)
            {
                Debug.LogError(GetType().Name + ": LightImages is NULL!");
            }
        }
    }
}
