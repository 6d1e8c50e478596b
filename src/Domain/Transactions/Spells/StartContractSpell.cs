/*
 * Starts a contract on a target, or extends the contract it already has. It reads the contract
 * code from the spell settings and resolves the contract model and an optional participant perk.
 * It then either merges into the target's existing contract or creates a new contract whose type
 * depends on the target's runtime type and registers it with the contract service. If the
 * resulting contract still has free participant slots, a contract alarm is queued at the target's
 * position.
 */
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions.Alarms;
using Orx.Core.Domain.Units.AgroTotem;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class StartContractSpell: BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly IContractTarget _contractTarget;

        public StartContractSpell(SpellModel spellModel, IContractTarget contractTarget)
        {
            _spellModel = spellModel;
            _contractTarget = contractTarget;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // The ContractCode setting names the contract model to look up.
            var contractCode = _spellModel.Settings["ContractCode"];
            var contractModel = context.GameDataManager.Contracts.GetItem(contractCode);
            var participantPerk = TryGetParticipantPerk(contractModel.ParticipantPerkCode, context.PerkService);
            IContract contract;

            // An existing contract is merged rather than replaced, and it is not registered again;
            // only newly created contracts are added to the service.
            if (_contractTarget.GetContract() != null)
            {
                contract = _contractTarget.GetContract();
                contract.Merge(contractModel, participantPerk);
            }
            else
            {
                contract = CreateContract(context.ContractService, contractModel, participantPerk);
                _contractTarget.StartContract(contract);
            }
            
            // The alarm is queued only while slots remain, so a contract that is full after a
            // merge raises no alarm.
            if (contract.FreeParticipantSlots > 0)
            {
                var alarmTransaction = new ContractAlarmTransaction(contract, _contractTarget.Position);
                transactionsQueue.Enqueue(alarmTransaction);
            }
            
            return true;
        }

        private IContract CreateContract(IContractService contractService, IContractModel contractModel, Perk participantPerk)
        {
            IContract contract;

            // The first matching case wins. A target that matches both IOrxBossUnit and
            // IBaseOrxUnit gets a boss contract aimed only at itself, with the boss's own souls as
            // the bounty.
            switch (_contractTarget)
            {
                case IOrxBossUnit orxBossUnit:
                    contract = new OrxAttackContract(contractModel, new HashSet<IAttackContractTarget> { orxBossUnit }, participantPerk, orxBossUnit.Souls, contractService);
                    break;
                case IBaseOrxUnit _:
                case AgroTotemUnit _:
                    // The casts require the target to be an IOrxUnit whose Squad is an IUnitSquad,
                    // or they throw. Every unit in the squad becomes a contract target.
                    var orxUnitSquad = (IUnitSquad)((IOrxUnit)_contractTarget).Squad;
                    // The bounty is the sum of the squad's souls. For example, units with 5, 5 and
                    // 10 souls give a bounty of 20.
                    var bounty = GetOrxSquadBounty(orxUnitSquad);
                    contract = new OrxAttackContract(contractModel, new HashSet<IAttackContractTarget>(orxUnitSquad.Units), participantPerk, bounty, contractService);
                    break;
                case IAttackWonderTarget attackWonderTarget:
                    contract = new WonderAttackContract(contractModel, attackWonderTarget, participantPerk, contractService);
                    break;
                case ICollectableWonderTarget collectableWonderTarget:
                    contract = new CollectableContract(contractModel, collectableWonderTarget, participantPerk, contractService);
                    break;
                // An unsupported target throws before registration, so the service gains nothing
                // and the target starts no contract.
                default:
                    throw new NotSupportedException();
            }

            contractService.Contracts.Add(contract);
            return contract;
        }

        /// <summary>
        /// A null or empty perk code yields a contract with no participant perk, and the perk
        /// service is not called.
        /// </summary>
        private static Perk TryGetParticipantPerk(string participantPerkCode, IPerkService perkService)
        {
            if (string.IsNullOrEmpty(participantPerkCode))
            {
                return null;
            }

            return perkService.GetPerk(participantPerkCode);
        }

        private static int GetOrxSquadBounty(IUnitSquad orxUnitSquad)
        {
            var bounty = 0;

            foreach (var unit in orxUnitSquad.Units)
            {
                bounty += unit.Souls;
            }

            return bounty;
        }
    }
}
