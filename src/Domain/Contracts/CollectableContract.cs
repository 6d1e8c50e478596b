/*
 * Contract whose single target is a collectable wonder. Its bounty, participant limit and initial
 * participants all come from that wonder. Priority activation and deactivation are forwarded to
 * the wonder.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Contracts
{
    public class CollectableContract : BaseContract, ICollectableContract
    {
        private readonly ICollectableWonderTarget _collectableWonderTarget;

        public CollectableContract(IContractModel contractModel, ICollectableWonderTarget collectableWonderTarget, Perk participantPerk, IContractService contractService)
            : base(contractModel, participantPerk, collectableWonderTarget.CollectableWonder.Bounty, contractService, collectableWonderTarget.CollectableWonder.ParticipantsLimit, collectableWonderTarget.CollectableWonder.Participants)
        {
            _collectableWonderTarget = collectableWonderTarget;
            // The base constructor never touches target priority, so activation is decided here; a
            // contract already filled by the wonder's participants starts without priority.
            if (FreeParticipantSlots > 0)
            {
                collectableWonderTarget.ActivateContractPriority();
            }
        }

        public ICollectableWonderTarget GetCollectableContractTarget()
        {
            return _collectableWonderTarget;
        }

        public override bool ContainsTarget(ITarget target)
        {
            // Reference comparison with the stored wonder target.
            return _collectableWonderTarget == target;
        }

        protected override void ActivateTargetsContractPriority()
        {
            _collectableWonderTarget.ActivateContractPriority();
        }

        protected override void DeactivateTargetsContractPriority()
        {
            _collectableWonderTarget.DeactivateContractPriority();
        }
    }
}
