/*
 * Holds a mission's active quests in one list per quest kind; the lists are created once and
 * exposed through getter-only properties, so holders add and remove quests in the lists
 * themselves.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Quests;

namespace Orx.Core.Domain.Observers
{
    public class QuestObserver : IQuestObserver
    {
        public List<PlayCardsQuest> PlayCardsQuests { get; } = new List<PlayCardsQuest>();
        public List<MakeRedrawsQuest> MakeRedrawsQuests { get; } = new List<MakeRedrawsQuest>();
        public List<BuildRoadsQuest> BuildRoadsQuests { get; } = new List<BuildRoadsQuest>();
        public List<BuildCastlesQuest> BuildCastlesQuests { get; } = new List<BuildCastlesQuest>();
        public List<BuildCampsQuest> BuildCampsQuests { get; } = new List<BuildCampsQuest>();
        public List<DefeatWavesQuest> DefeatWavesQuests { get; } = new List<DefeatWavesQuest>();
        public List<CloseNomadLandsQuest> CloseNomadLandsQuests { get; } = new List<CloseNomadLandsQuest>();
    }
}
