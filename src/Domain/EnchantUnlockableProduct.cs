/*
 * An unlockable shop product that offers a set of generated enchants, one of which is selected for
 * purchase. It is built either from a reward with freshly given enchants or from a saved product,
 * and each path passes the shared data to the base class.
 */
using Orx.Core.GameData;
using Orx.Core.SaveData.Models;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain
{
    public class EnchantUnlockableProduct : BaseUnlockableProduct
    {
        /// <summary>
        /// Chosen enchant for purchase
        /// </summary>
        public EnchantCode SelectedEnchant { get; set; }

        /// <summary>
        /// Number of generated enchants
        /// </summary>
        public int EnchantCount { get; }

        /// <summary>
        /// List of generated enchants
        /// </summary>
        public EnchantCode[] Enchants { get; }
        

        internal EnchantUnlockableProduct(
            Reward reward, 
            EnchantCode[] enchants,
            UnlockableShopProductModel productModel, 
            int corruptionValue,
            IGameDataManager gameDataManager,
            bool isLocked = true,
            bool isFinished = false,
            CardSaveModel finishedCard = null, 
            EnchantCode selectedEnchantCode = EnchantCode.Undefined) 
            : base(reward, productModel, corruptionValue, gameDataManager, isLocked, isFinished, finishedCard)
        {
            Enchants = enchants;
            EnchantCount = enchants.Length;
            // Undefined means no choice was made, so the first enchant is picked; for enchants {A,
            // B, C} with Undefined the selection is A. An empty array makes enchants[0] throw
            // IndexOutOfRangeException.
            SelectedEnchant = selectedEnchantCode == EnchantCode.Undefined ? enchants[0] : selectedEnchantCode;
        }
        
        internal EnchantUnlockableProduct(
            UnlockableProductSaveModel saveModel,
            UnlockableShopProductModel productModel, 
            int corruptionValue,
            CampaignService campaignService,
            IGameDataManager gameDataManager)
            : base(saveModel, productModel, corruptionValue, campaignService, gameDataManager)
        {
            // The selection is restored exactly as saved, with no fallback to the first enchant.
            Enchants = saveModel.Enchants;
            EnchantCount = saveModel.Enchants.Length;
            SelectedEnchant  = saveModel.SelectedEnchant;
        }
    }
}
