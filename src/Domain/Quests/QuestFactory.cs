/*
 * Maps a quest model to a quest object by its QuestType, giving every case the same nine inputs so
 * callers need not know each constructor's parameter order. Each call builds a new quest. For
 * BuildRoads, MakeRedraws and PlayCards, the constructor adds the quest to a list on
 * questObserver, so creating one also registers it. A type with no case throws
 * ArgumentOutOfRangeException.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System;

namespace Orx.Core.Domain.Quests
{
    public static class QuestFactory
    {
        /// <summary>
        /// Every argument is forwarded unchanged; the cases differ only in the class built and in
        /// the order the arguments are passed.
        /// </summary>
        public static IQuest CreateQuest(QuestModel questModel,
                                         int questsCompleted,
                                         string rewardCode,
                                         IPlayerDeckService playerDeckService,
                                         IMissionDataManager missionDataManager,
                                         CampaignService campaignService,
                                         IGameDataManager gameDataManager,
                                         IQuestLine questLine,
                                         IQuestObserver questObserver)
        {
            switch (questModel.Type)
            {
                case QuestType.BuildRoads:
                    return new BuildRoadsQuest(
                        questModel,
                        questsCompleted,
                        playerDeckService,
                        missionDataManager,
                        campaignService,
                        gameDataManager,
                        questLine,
                        questObserver,
                        rewardCode);

                case QuestType.BuildCastles:
                    return new BuildCastlesQuest(
                        questModel,
                        questsCompleted,
                        playerDeckService,
                        missionDataManager,
                        campaignService,
                        gameDataManager,
                        questLine,
                        questObserver,
                        rewardCode);

                case QuestType.BuildCamps:
                    return new BuildCampsQuest(
                        questModel,
                        questsCompleted,
                        playerDeckService,
                        missionDataManager,
                        campaignService,
                        gameDataManager,
                        questLine,
                        questObserver,
                        rewardCode);

                // MakeRedrawsQuest takes questObserver before questLine, so these two are swapped
                // compared with the neighbouring cases.
                case QuestType.MakeRedraws:
                    return new MakeRedrawsQuest(
                        questModel,
                        questsCompleted,
                        playerDeckService,
                        missionDataManager,
                        campaignService,
                        gameDataManager,
                        questObserver,
                        questLine,
                        rewardCode);

                // PlayCardsQuest takes rewardCode third and questLine last, so this call moves all
                // three of these arguments.
                case QuestType.PlayCards:
                    return new PlayCardsQuest(
                        questModel,
                        questsCompleted,
                        rewardCode,
                        playerDeckService,
                        missionDataManager,
                        campaignService,
                        gameDataManager,
                        questObserver,
                        questLine);

                case QuestType.DefeatWaves:
                    return new DefeatWavesQuest(
                        questModel,
                        questsCompleted,
                        playerDeckService,
                        missionDataManager,
                        campaignService,
                        gameDataManager,
                        questLine,
                        questObserver,
                        rewardCode);

                case QuestType.CloseNomadLand:
                    return new CloseNomadLandsQuest(
                        questModel,
                        questsCompleted,
                        playerDeckService,
                        missionDataManager,
                        campaignService,
                        gameDataManager,
                        questLine,
                        questObserver,
                        rewardCode);

                // A QuestType with no case throws; the exception carries "Type" as the parameter
                // name and the unmatched value as the actual value, so each new quest type needs a
                // case here.
                default:
                    throw new ArgumentOutOfRangeException("Type", questModel.Type, $"Add quest {questModel.Type} to quest factory!");
            }
        }
    }
}
