/*
 * Tracks a bounty contract that boreal units join as participants up to a capacity, then pays out
 * and releases them. Capacity is the model's participant maximum, capped by an optional limit.
 * Merging another model adds to that maximum, scales the bounty and raises priority. Filling the
 * last free slot tells the subclass to deactivate target priority. Freeing a slot, or enlarging a
 * full contract, tells it to reactivate. Finish splits the bounty evenly, releases participants
 * and removes the contract from the service's list.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Contracts
{
    public abstract class BaseContract : IContract
    {
        private readonly IContractService _contractService;
        private readonly HashSet<IBorealUnit> _participants;
        /// <summary>
        /// Kept so Merge can reapply the same cap to the grown total.
        /// </summary>
        private readonly int? _participantsLimit;

        /// <summary>
        /// Effective capacity: the accumulated model total, capped by the limit when one is given.
        /// </summary>
        private int _maxActualNumberOfParticipants;
        private int _bounty;
        /// <summary>
        /// Starts at 1 and rises by one per merge; OnPriorityChanged fires only when the value
        /// actually differs.
        /// </summary>
        private int _priority;

        public abstract bool ContainsTarget(ITarget target);

        protected abstract void ActivateTargetsContractPriority();
        protected abstract void DeactivateTargetsContractPriority();

        public string TitleTranslation { get; }
        public List<Perk> ParticipantPerks { get; }
        public int MaxTotalNumberOfParticipants { get; private set; }

        public int Priority
        {
            get => _priority;
            private set
            {
                if (value != _priority)
                {
                    _priority = value;
                    OnPriorityChanged?.Invoke();
                }
            }
        }

        public event Action OnPriorityChanged;

        public HashSet<IBorealUnit> Participants => _participants;
        public int FreeParticipantSlots => _maxActualNumberOfParticipants - _participants.Count;
        public int MaxActualNumberOfParticipants => _maxActualNumberOfParticipants;
        public int Bounty => _bounty;

        protected BaseContract(IContractModel contractModel, Perk participantPerk, int bounty, IContractService contractService, int? participantsLimit = null, HashSet<IBorealUnit> participants = null)
        {
            _contractService = contractService;
            _participantsLimit = participantsLimit;

            // The cast truncates toward zero; e.g. bounty 25 with multiplier 1.5 gives 37.
            _bounty = (int)(bounty * contractModel.BountyMultiplier);
            _maxActualNumberOfParticipants = GetMaxActualNumberOfParticipants(contractModel.MaxNumberOfParticipants, participantsLimit);
            _priority = 1;

            TitleTranslation = contractModel.TitleTranslation;
            MaxTotalNumberOfParticipants = contractModel.MaxNumberOfParticipants;
            ParticipantPerks = new List<Perk>();
            if (participantPerk != null)
            {
                ParticipantPerks.Add(participantPerk);
            }

            _participants = new HashSet<IBorealUnit>();
            // Pre-existing participants register only up to capacity; extras are dropped silently,
            // and target priority is not touched here.
            if (participants != null)
            {
                foreach (var borealUnit in participants)
                {
                    TryRegisterParticipantInner(borealUnit);
                }
            }
        }

        public virtual void Merge(IContractModel contractModel, Perk participantPerk)
        {
            Priority++;
            // Fullness must be sampled before capacity changes, so a full contract that gains
            // slots reactivates its targets.
            bool wasFull = _participants.Count == _maxActualNumberOfParticipants;
            MaxTotalNumberOfParticipants += contractModel.MaxNumberOfParticipants;
            // Multipliers compound, with truncation after each merge; e.g. 37 merged at 1.5
            // becomes 55.
            _bounty = (int)(_bounty * contractModel.BountyMultiplier);
            // Recomputed from the accumulated total; e.g. totals 3 and 2 with a limit of 4 give
            // capacity 4.
            _maxActualNumberOfParticipants = GetMaxActualNumberOfParticipants(MaxTotalNumberOfParticipants, _participantsLimit);
            if (wasFull && _participants.Count < _maxActualNumberOfParticipants)
            {
                ActivateTargetsContractPriority();
            }
            if (participantPerk != null)
            {
                ParticipantPerks.Add(participantPerk);
                // Units already participating receive the merged perk immediately.
                foreach (var borealUnit in _participants)
                {
                    borealUnit.AddPerk(participantPerk);
                }
            }
        }

        public void TryRegisterParticipant(IBorealUnit borealUnit)
        {
            bool wasUnitAdded = TryRegisterParticipantInner(borealUnit);
            // Only the join that fills the last slot deactivates target priority; duplicates and
            // joins beyond capacity return false and change nothing.
            if (wasUnitAdded && _participants.Count == _maxActualNumberOfParticipants)
            {
                DeactivateTargetsContractPriority();
            }
        }

        public void TryRemoveParticipant(IBorealUnit borealUnit)
        {
            bool wasUnitRemoved = _participants.Remove(borealUnit);
            if (wasUnitRemoved)
            {
                borealUnit.CancelContractParticipation();
                // Reactivates only when this removal opens the first free slot, meaning the
                // contract was full just before.
                if (_participants.Count == _maxActualNumberOfParticipants - 1)
                {
                    ActivateTargetsContractPriority();
                }
            }
        }

        public void Finish()
        {
            // Payment comes before release, since distribution iterates the same set that
            // RemoveParticipants clears.
            DistributeContractBounty();
            RemoveParticipants();
            _contractService.Contracts.Remove(this);
        }

        private static int GetMaxActualNumberOfParticipants(int maxTotalNumberOfParticipants, int? participantsLimit)
        {
            return participantsLimit.HasValue ? Math.Min(participantsLimit.Value, maxTotalNumberOfParticipants) : maxTotalNumberOfParticipants;
        }

        private bool TryRegisterParticipantInner(IBorealUnit borealUnit)
        {
            if (_participants.Count < _maxActualNumberOfParticipants && _participants.Add(borealUnit))
            {
                borealUnit.ParticipateInContract(this);
                return true;
            }

            return false;
        }

        private void DistributeContractBounty()
        {
            // Even split rounded with Math.Round, which rounds halves to even: 100 among 3 gives
            // 33 each, 5 among 2 gives 2. With no participants the loop below pays nobody.
            int unitBounty = (int)Math.Round(_bounty / (float)_participants.Count);

            foreach (var borealUnit in _participants)
            {
                borealUnit.CollectBounty(unitBounty);
            }
        }

        private void RemoveParticipants()
        {
            foreach (var borealUnit in _participants)
            {
                // Each unit is told to cancel before the set is emptied.
                borealUnit.CancelContractParticipation();
            }

            _participants.Clear();
        }
    }
}
