/*
 * Attack contract for a wonder: the bounty, participant limit and existing participants all come
 * from the wonder behind the given target. The contract covers every target the wonder reports,
 * not just the one passed in. Targets get contract priority at construction only when a
 * participant slot is free, and the overrides let the base contract switch it later.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Contracts
{
    public class WonderAttackContract : BaseAttackContract, IAttackContract<IAttackWonderTarget>
    {
        private readonly HashSet<IAttackWonderTarget> _targets;

        /// <summary>
        /// The enemy element comes from the passed target alone, even though the contract holds all
        /// of the wonder's targets.
        /// </summary>
        public WonderAttackContract(IContractModel contractModel, IAttackWonderTarget attackWonderTarget, Perk participantPerk, IContractService contractService) : base(contractModel, participantPerk, attackWonderTarget.AttackWonder.Bounty, contractService, attackWonderTarget.Element.Code, attackWonderTarget.AttackWonder.ParticipantsLimit, attackWonderTarget.AttackWonder.Participants)
        {
            _targets = new HashSet<IAttackWonderTarget>(attackWonderTarget.AttackWonder.GetAttackWonderTargets());
            if (FreeParticipantSlots > 0)
            {
                foreach (var winAttackWonderTarget in _targets)
                {
                    winAttackWonderTarget.ActivateContractPriority();
                }
            }
        }

        public override bool ContainsTarget(ITarget target)
        {
            return _targets.Contains(target);
        }

        public IEnumerable<IAttackWonderTarget> GetContractTargets()
        {
            return _targets;
        }

        protected override void ActivateTargetsContractPriority()
        {
            foreach (var winAttackWonderTarget in _targets)
            {
                winAttackWonderTarget.ActivateContractPriority();
            }
        }

        protected override void DeactivateTargetsContractPriority()
        {
            foreach (var winAttackWonderTarget in _targets)
            {
                winAttackWonderTarget.DeactivateContractPriority();
            }
        }
    }
}
