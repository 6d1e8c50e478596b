/*
 * Checks that player progress outlives the objects and processes that wrote it. A faction unlocked
 * by one run of the host process reads as unlocked from a new service chain over the same storage
 * folder. Progress points and passed tutorial events are read back by freshly built services, and
 * a restart clears them. A card unsealed into empty storage is flagged for reveal. RunHost feeds
 * commands to a separate host process, and Fractions builds a new service chain that reads only
 * what is on disk.
 */
using System.Diagnostics;
using System.IO;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Services;
using Orx.Core.Utils;
using Xunit;

namespace Orx.Core.Tests
{
    public class ProgressTests
    {
        private static void RunHost(string storageDirectory, string commands)
        {
            // The host DLL is looked for in the folder of the assembly that holds HostSession, so
            // the test build must place it there.
            var host = Path.Combine(Path.GetDirectoryName(typeof(Orx.Host.HostSession).Assembly.Location), "Orx.Host.dll");
            // Both paths are quoted so that folders with spaces stay single arguments to the host.
            var start = new ProcessStartInfo("dotnet", $"\"{host}\" \"{GameFixture.DataDirectory}\" \"{storageDirectory}\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using var process = Process.Start(start);
            process.StandardInput.Write(commands);
            // Closing standard input marks the end of the command script after its final "quit"
            // line.
            process.StandardInput.Close();
            // Standard output is drained before WaitForExit so the child does not stall on a full
            // output pipe.
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
        }

        /// <summary>
        /// The faction service that a new start of the game builds over the storage folder.
        /// </summary>
        private static FractionService Fractions(string storageDirectory)
        {
            // All three services share this one storage, so each reads the same files a host run
            // wrote.
            var storage = new FileLocalStorage(storageDirectory);
            var data = GlobalScope.GameDataManager;
            return new FractionService(storage, data, new ProgressPointsService(storage, new FractionCardsProgressService(storage, data)));
        }

        [Fact]
        public void AFactionUnlockedInOneRunOfTheHostIsUnlockedInTheNext()
        {
            // The session is read only to start the fixture's game, which
            // GlobalScope.GameDataManager in Fractions depends on.
            _ = GameFixture.Session;
            // A new folder holds no saves, so the faction starts locked whatever other tests
            // unlocked.
            var storage = GameFixture.NewStorageDirectory();
            Assert.False(Fractions(storage).CanPlayFraction("slav"));

            RunHost(storage, "unlock slav\nquit\n");

            // A fresh service chain sees the unlock only if the host process wrote it to the
            // folder.
            Assert.True(Fractions(storage).CanPlayFraction("slav"));
        }

        [Fact]
        public void ProgressIsLoadedFromTheStorageAndRestartClearsTheSaves()
        {
            _ = GameFixture.Session;
            // The global points may already hold gains from other tests, so the check is relative:
            // 10 before gives 15 after.
            var before = GlobalScope.ProgressPointsService.ProgressPointsCount;
            GlobalScope.ProgressPointsService.TryAddProgressPoints(5, "medieval", 0, out _);
            GlobalScope.TutorialEventsProgressService.Pass("first_castle");

            // A new instance over the same storage proves the points were saved, not just held in
            // memory.
            var reloaded = new ProgressPointsService(GlobalScope.LocalStorage, GlobalScope.FractionCardsProgressService);
            Assert.Equal(before + 5, reloaded.ProgressPointsCount);
            Assert.True(new TutorialEventsProgressService(GlobalScope.LocalStorage).IsPassed("first_castle"));

            // The player restarts from the main menu, where no run is open.
            GameFixture.Session.EndMission();
            CampaignScope.End();
            GlobalScope.Restart(false, false, false);

            // The count is zero, not the baseline, so restart clears saved points from earlier
            // tests too.
            Assert.Equal(0, GlobalScope.ProgressPointsService.ProgressPointsCount);
            Assert.False(GlobalScope.TutorialEventsProgressService.IsPassed("first_castle"));
        }

        [Fact]
        public void ACardUnsealedBeforeAnySaveOfTheFactionsCardsShowsAsNew()
        {
            _ = GameFixture.Session;
            // A fresh folder means no cards of the faction have been saved before the unseal.
            var cards = new FractionCardsProgressService(new FileLocalStorage(GameFixture.NewStorageDirectory()), GlobalScope.GameDataManager);

            Assert.True(cards.TryUnsealRandomFractionCards("medieval", 1, 0, out var unsealed));
            Assert.True(cards.NeedsReveal(Assert.Single(unsealed.UnsealedCards)));
        }
    }
}
