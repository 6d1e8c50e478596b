/*
 * Describes one quest in a quest line: its state, current and required counts, reward, and events
 * for state and count changes.
 */
using System;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Interfaces
{
    public interface IQuest : IDisposable
    {
        IQuestLine QuestLine { get; }
        QuestState State { get; }
        int CurrentCount { get; }
        int RequiredCount { get;  }
        Reward Reward { get; }

        event StateChangedEventHandler OnStateChanged;
        event EventHandler OnCountUpdated;
    }
}
