/*
 * Models an attack contract aimed at one target element and carrying a growing set of adaptation
 * elements. Each Merge runs the base merge and then unions in the incoming model's adaptation
 * codes. When that union adds at least one code, every current participant is asked to re-apply
 * adaptation for the target element against the whole set. Subclasses supply the concrete targets.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Contracts
{
    public abstract class BaseAttackContract : BaseContract, IAttackContract
    {
        private readonly ElementCode _targetElementCode;
        private readonly HashSet<ElementCode> _adaptationElementCodes;
        public HashSet<ElementCode> AdaptationElementCodes
        {
            get => _adaptationElementCodes;
        }

        protected BaseAttackContract(IContractModel contractModel, Perk participantPerk, int bounty, IContractService contractService, ElementCode targetElementCode, int? participantsLimit = null, HashSet<IBorealUnit> participants = null) : base(contractModel, participantPerk, bounty, contractService, participantsLimit, participants)
        {
            _targetElementCode = targetElementCode;
            // A new set is built even when the model has codes, so later UnionWith calls in Merge
            // change only this contract's own set; a null list gives an empty set.
            _adaptationElementCodes = contractModel.AdaptationElementCodes != null ? new HashSet<ElementCode>(contractModel.AdaptationElementCodes) : new HashSet<ElementCode>();
        }

        public override void Merge(IContractModel contractModel, Perk participantPerk)
        {
            base.Merge(contractModel, participantPerk);

            if (contractModel.AdaptationElementCodes != null)
            {
                var prevElementCount = _adaptationElementCodes.Count;
                _adaptationElementCodes.UnionWith(contractModel.AdaptationElementCodes);
                // Example: merging {Fire} into {Fire} keeps the count at 1 and calls no
                // participant, while adding {Water} raises it to 2 and runs the loop.
                if (_adaptationElementCodes.Count > prevElementCount)
                {
                    foreach (var participant in Participants)
                    {
                        participant.TryApplyAdaptationElement(_targetElementCode, _adaptationElementCodes);
                    }
                }
            }
        }

        public ElementCode GetEnemyElementCode()
        {
            return _targetElementCode;
        }
    }
}
