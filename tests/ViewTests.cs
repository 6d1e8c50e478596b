/*
 * Checks the player-facing text and mission progress that the views show. Descriptions must carry
 * the model's numbers inside the translated text, in German by default and in English after a
 * language switch. The encyclopedia must list the expected cards. In a running mission, a vault or
 * village quest line counts defeated waves: the first wave completes the first quest and hands out
 * rewards, and the next wave counts toward a larger required count. The mission tests tick until
 * waves are defeated, then end the run so later tests in the collection start clean.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Host;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// Descriptions with their numbers filled in, the encyclopedia, and the quests and tutorial
    /// events of a mission.
    /// </summary>
    [Collection("GameScopes")]
    public class ViewTests
    {
        /// <summary>
        /// Uses the fixture's default campaign, not the quiet board.
        /// </summary>
        private static HostSession StartFreshMission() => GameFixture.StartMission();

        [Fact]
        public void DescriptionsFillTheModelsNumbersIntoTheTranslationAndTheEncyclopediaListsTheCards()
        {
            var session = GameFixture.Session;

            // The fixture's language is German, and 3 and 50% come from the artifact's model.
            Assert.Equal("Die ersten 3 Treffer jeder Einheit machen +50% Schaden", session.GetArtifactDescription("artifact_first_blood"));
            // An artifact's card gives the same description as the artifact itself.
            Assert.Equal(session.GetArtifactDescription("artifact_first_blood"), session.GetCardDescription("card_artifact_first_blood"));
            Assert.Equal("Alle 60 Sekunden erhältst du 5 Gold", session.GetArtifactDescription("artifact_wooden_toys"));
            Assert.Equal("Gibt nach jeder Welle 2 freie Zauber; Zauber kosten 1 Gold weniger", session.GetCardDescription("building_tavern"));
            Assert.Equal(session.GetCardDescription("building_tavern"), session.GetBuildingDescription("building_tavern"));

            // The encyclopedia lists artifacts by their card codes, with the card_ prefix.
            var artifacts = EncyclopediaHelper.GetAllArtifacts().Select(x => x.Code);
            Assert.Contains("card_artifact_first_blood", artifacts);
            Assert.Contains("card_artifact_wooden_toys", artifacts);
            Assert.Contains(EncyclopediaHelper.GetAllFractionCards("medieval", null, true), x => x.Code == "building_tavern");
        }

        [Fact]
        public void ALanguageSwitchRebuildsTheDescriptionsWithTheSameNumbers()
        {
            var session = GameFixture.Session;
            // German is restored in finally, so later tests that expect German text pass even if
            // an assertion here fails.
            try
            {
                session.Execute("language en");
                Assert.Equal("The first 3 strikes of each unit deal +50% damage", session.GetArtifactDescription("artifact_first_blood"));
                Assert.Equal("Gives 2 free spells after each wave; spells cost 1 gold less", session.GetBuildingDescription("building_tavern"));
            }
            finally
            {
                session.Execute("language de");
            }
        }

        [Fact]
        public void QuestsOfOpenedVaultsAndVillagesCountDefeatedWavesAndCompleteAndTheFirstWaveTutorialIsRemembered()
        {
            var session = StartFreshMission();
            var mission = session.Mission;
            // First requires the mission to hold at least one vault and one village whose quest
            // line counts defeated waves.
            var vault = mission.MissionDataManager.Vaults.Values.First(x => x.QuestLine.TitleTranslation == "Quest_defeat_waves_title");
            var village = mission.VillageService.Villages.First(x => x.QuestLine.TitleTranslation == "Quest_defeat_waves_title");
            vault.OpenVault();
            village.ConvertToPlayerVillage();
            // An opened vault has no rewards and a count of zero before any wave is beaten.
            Assert.Equal(QuestKeeperState.RewardsUnavailable, vault.QuestLine.State);
            Assert.Equal(0, vault.QuestLine.QuestCurrentCount);

            // After 31 seconds of ticks, the first-wave tutorial event is recorded in global
            // progress.
            session.Tick(31);
            Assert.True(GlobalScope.TutorialEventsProgressService.IsPassed("tutorial_event_first_wave"));
            var waves = mission.WaveService;
            // IsMissionRunning ends the loop if the mission finishes before any wave is defeated.
            while (session.IsMissionRunning && !waves.SpawnedWaves.Any(x => x.IsDefeated))
            {
                session.Tick(1);
            }

            Assert.Equal(1, vault.QuestLine.QuestsCompleted);
            Assert.Equal(QuestKeeperState.RewardsAvailable, vault.QuestLine.State);
            Assert.NotEmpty(vault.QuestLine.GetRewards());
            // The village's quest line ends while the vault's waits with rewards available.
            Assert.Equal(QuestKeeperState.KeeperIsFinished, village.QuestLine.State);
            // Ends the run so later tests in the collection do not inherit this mission.
            GameFixture.EndRun();
        }

        [Fact]
        public void AQuestDoesNotCompleteBeforeItsCount()
        {
            var session = StartFreshMission();
            var mission = session.Mission;
            // A vault with area perks has one step per perk; this one keeps the quest's three.
            var vault = mission.MissionDataManager.Vaults.Values.First(x => x.QuestLine.TitleTranslation == "Quest_defeat_waves_title" &&
                                                                            x.QuestLine.DifficultySteps.Length == 3);
            vault.OpenVault();

            var waves = mission.WaveService;
            // Ticks until two waves are defeated, enough to finish one quest and count one toward
            // the next.
            while (session.IsMissionRunning && waves.SpawnedWaves.Count(x => x.IsDefeated) < 2)
            {
                session.Tick(1);
            }

            // Steps 1, 2, 3: the first wave finishes the first quest, the second counts 1 of 2.
            Assert.Equal(1, vault.QuestLine.QuestsCompleted);
            Assert.Equal(1, vault.QuestLine.QuestCurrentCount);
            Assert.Equal(2, vault.QuestLine.QuestRequiredCount);
            GameFixture.EndRun();
        }
    }
}
