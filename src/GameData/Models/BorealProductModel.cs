using System;
using System.Collections.Generic;
using Orx.Core.Domain.BorealProducts;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// An item sold in the boreal camp. Its Type decides which Settings keys are required.
    /// </summary>
    [Serializable]
    public class BorealProductModel : IBorealProductModel
    {
        /// <summary>
        /// Unique identifer of product
        /// </summary>
        public string Code { get; set; }
        
        /// <summary>
        /// Type of Boreal product
        /// </summary>
        public BorealProductType Type { get; set; }
        
        /// <summary>
        /// Boreal resources that must be spent to buy this product
        /// </summary>
        public int Price { get; set; }
        
        /// <summary>
        /// Time that must pass after buying product until replenishment 
        /// </summary>
        public int ProductionTimeSec { get; set; }
        
        /// <summary>
        /// Icon that represents product in cooldown 
        /// </summary>
        public string ProductCooldownIcon { get; set; }
        
        /// <summary>
        /// Additional settings for product
        /// </summary>
        public Dictionary<string, string> Settings { get; set; }
        
        public void Validate(IGameDataManager gameDataManager)
        {
            switch (Type)
            {
                case BorealProductType.HealPotion:
                    // Settings is not checked for null here, so a heal potion entry without
                    // Settings throws.
                    if (!Settings.TryGetValue("PotionCode", out string potionCode))
                    {
                        Debug.LogError(GetType().Name + " " + Code + ": Settings.PotionCode is MISSING!");

                        return;
                    }
                    
                    // The potion code must name a loaded boreal potion.
                    if (!gameDataManager.BorealPotions.HasItem(potionCode))
                    {
                        Debug.LogError(GetType().Name + " " + Code + ": Settings.PotionCode is INVALID!");
                    }
                    
                    break;
                
                // Weapon and Polish need no setting checks.
                case BorealProductType.Weapon:
                case BorealProductType.Polish:
                    break;
                
                default:
                    // Any product type not listed stops validation with an exception, so a new
                    // type needs its own case here.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
