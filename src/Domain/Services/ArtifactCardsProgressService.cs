/*
 * Tracks which artifact cards are unsealed and revealed, and saves both sets under the artifact
 * save code. The shared base loads the saved sets during construction and allows unsealing only
 * for first-tier cards. This class narrows that rule to the artifact card type and builds the save
 * model whenever the base writes progress.
 */
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public class ArtifactCardsProgressService : BaseUnsealCardProgressService<ArtifactCardsProgressSaveModel>, IArtifactCardsProgressService
    {
        protected override SaveModelCode SaveModelCode => SaveModelCode.ArtifactCardsProgressSaveModel;

        public ArtifactCardsProgressService(ILocalStorage localStorage, IGameDataManager gameDataManager)
            : base(localStorage, gameDataManager, LoadData(localStorage, SaveModelCode.ArtifactCardsProgressSaveModel))
        {
        }

        /// <summary>
        /// Both checks must pass: the card must be an artifact and must satisfy the base first-tier
        /// rule.
        /// </summary>
        protected override bool CanUnseal(GameData.Models.CardModel cardModel)
        {
            return cardModel.CardType == CardType.Artifact && base.CanUnseal(cardModel);
        }

        protected override ArtifactCardsProgressSaveModel CreateSaveModel(HashSet<string> revealedCodes, HashSet<string> unsealedCodes)
        {
            return new ArtifactCardsProgressSaveModel(revealedCodes, unsealedCodes);
        }
    }
}
