/*
 * Describes a chain of quests kept by an entity: display texts, keeper state, difficulty steps,
 * progress of the current quest, completion counts and flags, an optional perk, and rewards.
 */
using System;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.Domain.Interfaces
{
    public interface IQuestLine
    {
        string TitleTranslation { get; }
        string DescriptionTranslation { get; }
        string UnlockDescriptionTranslation { get; }
        IEntityWithQuests EntityWithQuests { get; }
        string QuestIconName { get; }
        QuestKeeperState State { get; }
        int[] DifficultySteps { get; }
        /// <summary>
        /// Both progress counts are nullable and need a null check before use.
        /// </summary>
        int? QuestCurrentCount { get; }
        int? QuestRequiredCount { get; }
        int QuestsCompleted { get; }
        bool AllQuestsFinished { get; }
        bool AllQuestsCompleted { get; }
        bool HasPerks { get; }
        Perk Perk { get; }
        
        /// <summary>
        /// Handlers receive the new QuestKeeperState.
        /// </summary>
        event QuestLineStateChangedEventHandler OnQuestKeeperStateChanged;
        event EventHandler OnQuestCurrentCountUpdated;
        
        Reward[] GetRewards();
        Perk GetNextAreaEffectPerk();
        void NotifyOfDanger();
    }
}
