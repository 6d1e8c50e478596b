/*
 * Puts a hallucination card into the player's hand that copies a targeted camp unit.
 * TryProcessInner first builds illusionary camp data from the templates named in the spell
 * settings. That data also takes the target unit's health, height and width and the given
 * animation preset. The camp data is then wrapped in card data along with the unit count and the
 * campaign's fraction code, and the card is added through the deck service. Nothing is spawned on
 * the map here.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class HallucinationSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly int _targetCampUnitsCount;
        private readonly CampType _campType;
        private readonly bool _canMove;
        private readonly ICampUnit _targetCampUnit;
        private readonly string _animationPresetCode;

        /// <summary>
        /// All targeting values come from the caller; only template codes are read from the spell
        /// settings.
        /// </summary>
        public HallucinationSpell(SpellModel spellModel, ICampUnit targetCampUnit, int targetCampUnitsCount, 
            CampType campType, bool canMove, string animationPresetCode)
        {
            _spellModel = spellModel;
            _targetCampUnit = targetCampUnit;
            _targetCampUnitsCount = targetCampUnitsCount;
            _campType = campType;
            _canMove = canMove;
            _animationPresetCode = animationPresetCode;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var illusionaryCampData = GetIllusionaryCampData(context);
            var hallucinationCardData = GetHallucinationCardData(illusionaryCampData, context);
            context.PlayerDeckService.AddCardToHand(hallucinationCardData);
            return true;
        }

        private IllusionaryCampData GetIllusionaryCampData(IContext context)
        {
            var campTemplateCode = _spellModel.Settings["IllusionaryCampTemplateCode"];
            var illusionaryWarriorCode = _spellModel.Settings["IllusionaryWarriorTemplateCode"];
            var targetCampTemplate = context.GameDataManager.CampTemplates.GetItem(campTemplateCode);
            var illusionaryWarriorTemplate = context.GameDataManager.WarriorTemplates.GetItem(illusionaryWarriorCode);
            // The target's health, height and width are sampled when the spell is processed, not
            // when it is constructed.
            var illusionaryUnitData = new IllusionaryUnitData(illusionaryWarriorTemplate, _targetCampUnit.Health, 
                _targetCampUnit.GetAttributeValue<float>(AttributeEnum.Height), 
                _targetCampUnit.GetAttributeValue<float>(AttributeEnum.Width), _animationPresetCode);
            var illusionaryCampData = new IllusionaryCampData(targetCampTemplate, illusionaryUnitData, _canMove, _campType);
            return illusionaryCampData;
        }

        private HallucinationCardData GetHallucinationCardData(IllusionaryCampData illusionaryCampData, IContext context)
        {
            var cardCode = _spellModel.Settings["CardTemplateCode"];
            var cardTemplate = context.GameDataManager.CardTemplates.GetItem(cardCode);
            // The card is tagged with the active campaign's fraction code as its alliance.
            var allianceCode = context.CampaignService.Campaign.FractionCode;
            // The unit count goes onto the card, not into the camp data, so a single unit
            // description is paired with a count that the card holds.
            var hallucinationCardData = new HallucinationCardData(cardTemplate, illusionaryCampData, _targetCampUnitsCount, allianceCode);
            return hallucinationCardData;
        }
    }
}
