/*
 * Spell transaction that reads an artifact code from the spell's settings and has the artifact
 * service add it to the mission as a commander artifact. It always reports success.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class AddArtifactToMissionSpell : BaseTransaction
    {
        private const string ArtifactSettingsKey = "ArtifactCode";
        private readonly SpellModel _spellModel;

        public AddArtifactToMissionSpell(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // The indexer is not guarded here, unlike the item and card spells, so a missing
            // ArtifactCode key surfaces as the dictionary's own exception.
            var artifactCode = _spellModel.Settings[ArtifactSettingsKey];
            context.ArtifactService.AddCommanderArtifactToMission(artifactCode);
            return true;
        }
    }
}
