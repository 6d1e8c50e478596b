/*
 * Tracks which adviser cards are unsealed and revealed, and saves both sets under the adviser save
 * code. The shared base loads the saved sets during construction and allows unsealing only for
 * first-tier cards. This class narrows that rule to the adviser card type and builds the save
 * model whenever the base writes progress.
 */
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public class AdviserCardsProgressService : BaseUnsealCardProgressService<AdvisersCardsProgressSaveModel>, IAdviserCardsProgressService
    {
        protected override SaveModelCode SaveModelCode => SaveModelCode.AdviserCardsProgressSaveModel;

        public AdviserCardsProgressService(ILocalStorage localStorage, IGameDataManager gameDataManager)
            : base(localStorage, gameDataManager, LoadData(localStorage, SaveModelCode.AdviserCardsProgressSaveModel))
        {
        }

        /// <summary>
        /// Both checks must pass: the card must be an adviser and must satisfy the base first-tier
        /// rule.
        /// </summary>
        protected override bool CanUnseal(GameData.Models.CardModel cardModel)
        {
            return cardModel.CardType == CardType.Adviser && base.CanUnseal(cardModel);
        }

        protected override AdvisersCardsProgressSaveModel CreateSaveModel(HashSet<string> revealedCodes, HashSet<string> unsealedCodes)
        {
            return new AdvisersCardsProgressSaveModel(revealedCodes, unsealedCodes);
        }
    }
}
