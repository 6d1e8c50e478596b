/*
 * Carries an IQuestLine under the QuestCompleted code. It holds the quest line object itself and
 * no further detail.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class QuestCompletedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.QuestCompleted;
        public IQuestLine QuestLine { get; }

        public QuestCompletedEventArgs(IQuestLine questLine)
        {
            QuestLine = questLine;
        }
    }
}
