/*
 * Spell transaction that adds every card listed in the CardCode setting to the draw deck. If an
 * AdviserCardCode setting is present and non-empty, it then resolves the adviser and those cards
 * to card models and asks the in-game event service to show the adviser playing them.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class AddCardToPlayerDeckSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public AddCardToPlayerDeckSpell(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            string[] cardCodes;
            // A missing CardCode key is rethrown as an ApplicationException that names the spell
            // code, so the bad configuration is identifiable.
            try {
                cardCodes = _spellModel.Settings["CardCode"].SettingsStringToCodes();
            } catch (KeyNotFoundException) {
                throw new ApplicationException($"Spell with {_spellModel.Code} is MISSING \"CardCode\" in Settings!");
            }

            // Cards are added one call per code, in the order SettingsStringToCodes returns them.
            foreach (var cardCode in cardCodes) {
                context.PlayerDeckService.AddCardToDrawDeck(cardCode, false, null);
            }

            var hasAdviser = _spellModel.Settings.TryGetValue("AdviserCardCode", out var adviserCode);
            // A missing key and an empty value both end the spell here, after the cards have
            // already been added.
            if (!hasAdviser || string.IsNullOrEmpty(adviserCode)) {
                return true;
            }

            //Thread safek, musi se vytvorit kopie
            var cardsToAdvise = new CardModel[cardCodes.Length];
            // The array is filled index for index from cardCodes, so cardsToAdvise[i] is the model
            // of cardCodes[i].
            for (int i = 0; i < cardCodes.Length; i++) {
                cardsToAdvise[i] = context.GameDataManager.Cards.GetItem(cardCodes[i]);
            }

            context.MissionInGameEventService.AdviserPlayCards(context.GameDataManager.Cards.GetItem(adviserCode), cardsToAdvise);
            return true;
        }
    }
}
