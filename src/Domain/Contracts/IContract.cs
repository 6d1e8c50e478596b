/*
 * Declares a contract that boreal units can join. It holds participants, participant perks, slot
 * and size limits, a bounty and a priority, and raises OnPriorityChanged when the priority
 * changes.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Contracts
{
    public interface IContract
    {
        string TitleTranslation { get;  }
        List<Perk> ParticipantPerks { get; }

        /// <summary>
        /// As a HashSet, it holds each unit at most once.
        /// </summary>
        HashSet<IBorealUnit> Participants { get; }
        int FreeParticipantSlots { get; }
        int MaxActualNumberOfParticipants { get; }
        int Bounty { get; }
        int MaxTotalNumberOfParticipants { get; }
        int Priority { get; }

        event Action OnPriorityChanged;

        /// <summary>
        /// Takes another contract model and a participant perk to fold into this contract.
        /// </summary>
        void Merge(IContractModel contractModel, Perk participantPerk);
        
        void TryRegisterParticipant(IBorealUnit borealUnit);
        void TryRemoveParticipant(IBorealUnit borealUnit);

        bool ContainsTarget(ITarget target);
        void Finish();
    }
}
