/*
 * Saves an unlockable shop product: its id, lock and finish flags, its reward as a RewardSaveModel
 * and the finished card when there is one. For an EnchantUnlockableProduct only, it also saves the
 * selected enchant, the enchant count and the enchant list.
 */
using System;
using Orx.Core.Domain;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class UnlockableProductSaveModel
    {
        public Guid Id { get; set; }

        public CardSaveModel FinishedCard { get; set; }

        public RewardSaveModel Reward { get; set; }

        public bool IsLocked { get; set; }

        public bool IsFinished { get; set; }

        public EnchantCode SelectedEnchant { get; set; }

        public int EnchantCount { get; set; }

        public EnchantCode[] Enchants { get; set; }

        public UnlockableProductSaveModel()
        {
        }

        public UnlockableProductSaveModel(IUnlockableProduct product)
        {
            Id = product.Id;
            // The reward is always converted, so product.Reward must be non-null because
            // RewardSaveModel reads its members.
            Reward = new RewardSaveModel(product.Reward);

            IsLocked = product.IsLocked;
            IsFinished = product.IsFinished;
            if (product.FinishedCard != null)
            {
                FinishedCard = new CardSaveModel(product.FinishedCard);
            }

            // For other product types the enchant fields keep their defaults: default EnchantCode,
            // 0 and null.
            if (product is EnchantUnlockableProduct enchantsProduct)
            {
                SelectedEnchant = enchantsProduct.SelectedEnchant;
                EnchantCount = enchantsProduct.EnchantCount;
                Enchants = enchantsProduct.Enchants;
            }
        }
    }
}
