/*
 * Shop node holding an array of products.
 */
using System;

using Orx.Core.GameData.Interfaces;

using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class UnlockableShopNodeModel : IEntityModel
    {
        public string Code { get; set; }

        public string TitleTranslation { get; set; }

        public string DescriptionTranslation { get; set; }

        public string NodeViewCode { get; set; }

        public UnlockableShopProductModel[] Products { get; set; }

        /// <summary>
        /// A null Products array is logged and stops validation. Otherwise each product runs its
        /// own Validate.
        /// </summary>
        public void Validate(IGameDataManager gameDataManager)
        {
            if (Products == null)
            {
                Debug.LogError($"{GetType().Name} - Field 'Products' is EMPTY!");
                return;
            }

            // Each product's Reward must already be linked through SetReward, or that product logs
            // a missing reward.
            foreach (UnlockableShopProductModel product in Products)
            {
                product.Validate();
            }
        }
    }
}
