/*
 * Event payload carrying the quest line that an event refers to, set once at construction.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.InGameEventParameters
{
    public class QuestLineInGameEventParameters : IInGameEventParameters
    {
        public IQuestLine QuestLine { get; }

        public QuestLineInGameEventParameters(IQuestLine questLine)
        {
            QuestLine = questLine;
        }
    }
}
