/*
 * Tracks which orx cards are unsealed and revealed, and saves both sets under the orx save code.
 * The shared base loads the saved sets during construction and allows unsealing only for
 * first-tier cards. This class narrows that rule to cards flagged IsOrxCard and builds the save
 * model whenever progress is written.
 */
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public class OrxCardsProgressService : BaseUnsealCardProgressService<OrxCardsProgressSaveModel>, IOrxCardsProgressService
    {
        protected override SaveModelCode SaveModelCode => SaveModelCode.OrxCardsProgressSaveModel;

        public OrxCardsProgressService(ILocalStorage localStorage, IGameDataManager gameDataManager) :
            base(localStorage, gameDataManager, LoadData(localStorage, SaveModelCode.OrxCardsProgressSaveModel))
        {
        }

        protected override bool CanUnseal(GameData.Models.CardModel cardModel)
        {
            // Both checks must pass: the card must be flagged as an orx card and must be first
            // tier.
            return cardModel.IsOrxCard && base.CanUnseal(cardModel);
        }

        protected override OrxCardsProgressSaveModel CreateSaveModel(HashSet<string> revealedCodes, HashSet<string> unsealedCodes)
        {
            return new OrxCardsProgressSaveModel(revealedCodes, unsealedCodes);
        }
    }
}
