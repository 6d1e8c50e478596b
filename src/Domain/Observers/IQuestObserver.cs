/*
 * Exposes the player's quests split into seven typed lists, one per kind: card plays, redraws,
 * roads, castles, camps, defeated waves and closed nomad lands.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Quests;

namespace Orx.Core.Domain.Observers
{
    /// <summary>
    /// Для доступа к квестам игрока
    /// </summary>
    public interface IQuestObserver
    {
        List<PlayCardsQuest> PlayCardsQuests { get; }
        List<MakeRedrawsQuest> MakeRedrawsQuests { get; }
        List<BuildRoadsQuest> BuildRoadsQuests { get; }
        List<BuildCastlesQuest> BuildCastlesQuests { get; }
        List<BuildCampsQuest> BuildCampsQuests { get; }
        List<DefeatWavesQuest> DefeatWavesQuests { get; }
        List<CloseNomadLandsQuest> CloseNomadLandsQuests { get; }
    }
}
