/*
 * Contract for a lockable product with a price, corruption requirement, availability and reward.
 * It exposes Unlock, an OnUnlocked event, and EventFinished, which takes the finishing card.
 */
using System;
using Orx.Core.Domain;

namespace Orx.Core.GameData.Interfaces {
    public interface IUnlockableProduct {
        Guid Id { get; }
        CampaignCard FinishedCard { get; }
        bool IsLocked { get; }
        bool IsFinished { get; }
        int Price { get; }
        int CorruptionRequirement { get; }
        bool IsAvailable { get; }
        Reward Reward { get; }
        event EventHandler OnUnlocked;
        void Unlock();
        void EventFinished(CampaignCard card);
    }
}
