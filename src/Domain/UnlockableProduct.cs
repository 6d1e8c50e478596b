/*
 * Represents a shop product that may need unlocking and may be finished with a card. It is created
 * either fresh with a new identifier and a given reward, or restored from a save model with its
 * identifier, flags, finished card and reward. Both routes end in one private constructor that
 * sets the lock state, availability against the corruption requirement and the finished card.
 * Afterwards, Unlock clears the lock and raises OnUnlocked, and EventFinished records completion.
 */
using System;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using Orx.Core.SaveData.Models;
using CampaignService = Orx.Core.Domain.Services.CampaignService;

namespace Orx.Core.Domain
{
    public abstract class BaseUnlockableProduct : IUnlockableProduct
    {
        public Guid Id { get; }
        public bool IsLocked { get; private set; }
        public bool IsFinished { get; private set; }
        public int Price { get; }
        public int CorruptionRequirement { get; }
        public bool IsAvailable { get; }
        public Reward Reward { get; }
        public CampaignCard FinishedCard { get; private set; }

        public event EventHandler OnUnlocked;

        /// <summary>
        /// With the default unlock price of 0 the product starts unlocked whatever isLocked says;
        /// DefaultUnlockableProduct relies on these defaults.
        /// </summary>
        internal BaseUnlockableProduct(Reward reward,
            UnlockableShopProductModel productModel,
            int corruptionValue,
            IGameDataManager gameDataManager,
            bool isLocked = true,
            bool isFinished = false,
            CardSaveModel finishedCard = null,
            int unlockPrice = 0
        ) : this(Guid.NewGuid(), productModel, corruptionValue, gameDataManager, isLocked, isFinished, finishedCard, unlockPrice)
        {
            Reward = reward;
        }

        /// <summary>
        /// No unlock price is passed on this route, so Price is 0 and, by the lock rule in the
        /// private constructor, a restored product starts unlocked.
        /// </summary>
        internal BaseUnlockableProduct(UnlockableProductSaveModel saveProduct,
            UnlockableShopProductModel productModel,
            int corruptionValue,
            CampaignService campaignService,
            IGameDataManager gameDataManager) : this(
            saveProduct.Id,
            productModel,
            corruptionValue,
            gameDataManager,
            saveProduct.IsLocked,
            saveProduct.IsFinished,
            saveProduct.FinishedCard)
        {
            // Reward is set in each public constructor's body because the private constructor
            // takes none.
            Reward = new Reward(saveProduct.Reward, null, null, campaignService, gameDataManager);
        }

        BaseUnlockableProduct(Guid id,
            UnlockableShopProductModel productModel,
            int corruptionValue,
            IGameDataManager gameDataManager,
            bool isLocked = true,
            bool isFinished = false,
            CardSaveModel finishedCard = null,
            int unlockPrice = 0
        )
        {
            Id = id;
            Price = unlockPrice;
            // A product is locked only when it has a nonzero price and was asked to be locked. For
            // example, price 50 with isLocked true gives a locked product, while price 0 is never
            // locked.
            IsLocked = unlockPrice != 0 && isLocked;
            CorruptionRequirement = productModel.CorruptionRequirement;
            // Availability is fixed here. With a requirement of 10, a corruption value of 10 or
            // more makes the product available and 9 does not, and nothing in this class updates
            // it later.
            IsAvailable = corruptionValue >= productModel.CorruptionRequirement;
            IsFinished = isFinished;

            if (finishedCard != null)
            {
                FinishedCard = new CampaignCard(finishedCard, gameDataManager);
            }
        }

        public void Unlock()
        {
            // Clears the lock whatever the price, then notifies subscribers; each call raises the
            // event again.
            IsLocked = false;

            if (OnUnlocked != null)
            {
                OnUnlocked(this, EventArgs.Empty);
            }
        }

        public void EventFinished(CampaignCard card)
        {
            // The card and the finished flag are set together, and nothing in this class clears
            // them.
            FinishedCard = card;
            IsFinished = true;
        }
    }

    public class DefaultUnlockableProduct : BaseUnlockableProduct
    {
        internal DefaultUnlockableProduct(Reward reward,
            UnlockableShopProductModel productModel,
            int corruptionValue,
            IGameDataManager gameDataManager
        ) : base(reward, productModel, corruptionValue, gameDataManager)
        {
        }

        internal DefaultUnlockableProduct(UnlockableProductSaveModel saveProduct,
            UnlockableShopProductModel productModel,
            int corruptionValue,
            CampaignService campaignService,
            IGameDataManager gameDataManager
        ) : base(saveProduct, productModel, corruptionValue, campaignService, gameDataManager)
        {
        }
    }
}
