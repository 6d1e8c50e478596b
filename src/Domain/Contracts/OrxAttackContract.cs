/*
 * Attack contract over a caller-supplied set of targets, whose enemy element is read from the
 * first target in that set. Contract priority is switched on for every target at construction when
 * participant slots are free. The base contract switches it on or off later through the activate
 * and deactivate overrides.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Contracts
{
    public class OrxAttackContract : BaseAttackContract, IAttackContract<IAttackContractTarget>
    {
        private readonly HashSet<IAttackContractTarget> _targets;

        /// <summary>
        /// First() throws on an empty target set, so at least one target is required; the set's own
        /// order decides which target supplies the element.
        /// </summary>
        public OrxAttackContract(IContractModel contractModel, HashSet<IAttackContractTarget> contractTargets, Perk participantPerk, int bounty, IContractService contractService) : base(contractModel, participantPerk, bounty, contractService, contractTargets.First().Element.Code)
        {
            // The caller's set is kept as the same instance, not copied.
            _targets = contractTargets;
            if (FreeParticipantSlots > 0)
            {
                foreach (var orxAttackContractTarget in _targets)
                {
                    orxAttackContractTarget.ActivateContractPriority();
                }
            }
        }

        public IEnumerable<IAttackContractTarget> GetContractTargets()
        {
            return _targets;
        }

        public override bool ContainsTarget(ITarget target)
        {
            return _targets.Contains(target);
        }

        protected override void ActivateTargetsContractPriority()
        {
            foreach (var orxAttackContractTarget in _targets)
            {
                orxAttackContractTarget.ActivateContractPriority();
            }
        }

        protected override void DeactivateTargetsContractPriority()
        {
            foreach (var orxAttackContractTarget in _targets)
            {
                orxAttackContractTarget.DeactivateContractPriority();
            }
        }
    }
}
