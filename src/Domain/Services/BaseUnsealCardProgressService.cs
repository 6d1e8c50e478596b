/*
 * Adds unsealing of card families to reveal tracking. A family is stored by its first-tier code,
 * and every code in its upgrade list then counts as unsealed. On construction, saved first-tier
 * codes are expanded into that all-tier cache using game data. UnsealCard adds to both sets and
 * can save. A card needs revealing only once it is unsealed and not yet revealed.
 */
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Extensions;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.Services
{
    public abstract class BaseUnsealCardProgressService<T> : BaseRevealProgressService<T>, IUnsealCardProgressService where T : class, IUnsealProgressSaveModel
    {
        /// <summary>
        /// Persisted set of first-tier codes; this is what CreateSaveModel writes out.
        /// </summary>
        private readonly HashSet<string> _tier1UnsealedCardCodes;
        /// <summary>
        /// Derived and never saved: every tier code of each unsealed family, rebuilt from game data
        /// on load.
        /// </summary>
        private readonly HashSet<string> _allTiresUnsealedCardCodes = new HashSet<string>();

        protected BaseUnsealCardProgressService(ILocalStorage localStorage, IGameDataManager gameDataManager, IUnsealProgressSaveModel saveModel) : base(localStorage, saveModel?.RevealedCodes)
        {
            _tier1UnsealedCardCodes = saveModel?.UnsealedCodes ?? new HashSet<string>();

            foreach (var code in _tier1UnsealedCardCodes)
            {
                // A saved code missing from game data stays in the saved set but adds nothing to
                // the cache, so those cards read as sealed.
                if (gameDataManager.Cards.TryGetItem(code, out GameData.Models.CardModel cardModel))
                {
                    AddToAllTiresCache(cardModel);
                }
            }
        }

        public override bool NeedsReveal(string cardCode)
        {
            return base.NeedsReveal(cardCode) && !IsSealed(cardCode);
        }

        public bool IsSealed(string cardCode)
        {
            return !_allTiresUnsealedCardCodes.Contains(cardCode);
        }

        public override bool SomeItemsNeedsReveal()
        {
            // Only first-tier codes are checked, so an unsealed but unrevealed upgraded tier does
            // not make this true.
            return _tier1UnsealedCardCodes.Any(x => !IsRevealed(x));
        }

        public bool UnsealCard(GameData.Models.CardModel cardModel)
        {
            return UnsealCard(cardModel, true);
        }

        protected virtual bool CanUnseal(GameData.Models.CardModel cardModel)
        {
            return cardModel.IsFirstTier();
        }

        protected bool UnsealCard(GameData.Models.CardModel cardModel, bool withSave)
        {
            if (!CanUnseal(cardModel))
            {
                return false;
            }

            string firstTierCardCode = cardModel.GetFirstTierCardCode();

            // Add returns false when the family is already unsealed; the method then reports false
            // and does not save.
            if (_tier1UnsealedCardCodes.Add(firstTierCardCode))
            {
                AddToAllTiresCache(cardModel);

                // Passing false lets a caller unseal several cards and save once at the end.
                if (withSave)
                {
                    SaveData();
                }

                return true;
            }

            return false;
        }

        protected sealed override T CreateSaveModel(HashSet<string> revealedCodes)
        {
            return CreateSaveModel(revealedCodes, _tier1UnsealedCardCodes);
        }

        protected abstract T CreateSaveModel(HashSet<string> revealedCodes, HashSet<string> unsealedCodes);

        private void AddToAllTiresCache(GameData.Models.CardModel cardModel)
        {
            // Example: an upgrade list of three codes marks all three unsealed. A card with no
            // list marks only its own code.
            if (cardModel.UpgradeList != null)
            {
                _allTiresUnsealedCardCodes.UnionWith(cardModel.UpgradeList);
            }
            else
            {
                _allTiresUnsealedCardCodes.Add(cardModel.Code);
            }
        }
    }
}
