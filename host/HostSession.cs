using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Orx.Core.Domain.Environments;
using Orx.Core.Environments;
using Orx.Core.GameData;
using Orx.Core.LocalizationData;
using Orx.Core.Utils;

namespace Orx.Host
{
    /// <summary>
    /// Does the engine's part: creates the data loader and the storage, loads the game data and
    /// the translations, starts the scopes and turns typed commands into the calls the game's
    /// screens make.
    /// </summary>
    public partial class HostSession
    {
        private readonly string _dataDirectory;
        private readonly string _storageDirectory;
        private readonly TextWriter _output;
        private readonly Dictionary<string, Action<string[]>> _commands;

        public HostSession(string dataDirectory, string storageDirectory, TextWriter output)
        {
            _dataDirectory = dataDirectory;
            _storageDirectory = storageDirectory;
            _output = output;
            _commands = new Dictionary<string, Action<string[]>>
            {
                ["help"] = _ => _output.WriteLine("commands: " + string.Join(", ", _commands.Keys.OrderBy(x => x))),
                ["status"] = _ => PrintStatus(),
                ["unlock"] = args => Unlock(args[1]),
                ["language"] = args => Language(args[1]),
                ["translate"] = args => _output.WriteLine(LocalizationDataManager.Translate(args[1])),
                ["restart"] = _ => Restart(),
            };
            RegisterCampaignCommands();
            RegisterMissionCommands();
            RegisterCardCommands();
            RegisterUnitCommands();
            RegisterBorealCommands();
            RegisterViewCommands();
        }

        /// <summary>
        /// The commands of the campaign screens (HostSession.Campaign.cs).
        /// </summary>
        partial void RegisterCampaignCommands();

        /// <summary>
        /// The commands of the mission screen (HostSession.Mission.cs).
        /// </summary>
        partial void RegisterMissionCommands();

        /// <summary>
        /// The commands of the hand in a mission (HostSession.Cards.cs).
        /// </summary>
        partial void RegisterCardCommands();

        /// <summary>
        /// The commands that show the units and towers of a mission (HostSession.Units.cs).
        /// </summary>
        partial void RegisterUnitCommands();

        /// <summary>
        /// The commands of the boreal camps, units and shops (HostSession.Boreal.cs).
        /// </summary>
        partial void RegisterBorealCommands();

        /// <summary>
        /// The commands of descriptions, quests and tutorial events (HostSession.Views.cs).
        /// </summary>
        partial void RegisterViewCommands();

        public IGameDataManager GameDataManager { get; private set; }

        public void Start(string language)
        {
            var loader = new YamlDataLoader(_dataDirectory);
            var storage = new FileLocalStorage(_storageDirectory);
            // The translations come first: the data factories build artifact descriptions as they
            // load; card and building descriptions are built once the data is in.
            LocalizationDataManager.Init(loader, language);
            GameDataManager = new GameDataManager(loader);
            GameDataManager.ResetLocalizationCache();
            ApplicationEnvironment.Start(false, null);
            GlobalScope.TryInit(storage, GameDataManager);
            _output.WriteLine($"version {ApplicationEnvironment.VersionString}");
            _output.WriteLine($"loaded {GameDataManager.Cards.Values.Count()} cards, {GameDataManager.Fractions.Count} factions, " +
                              $"{GameDataManager.Campaigns.Count} campaigns, {LocalizationDataManager.Languages.Count} languages");
        }

        /// <summary>
        /// Runs one command line; false once the player quits.
        /// </summary>
        public bool Execute(string line)
        {
            var args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0)
            {
                return true;
            }

            if (args[0] == "quit")
            {
                return false;
            }

            if (!_commands.TryGetValue(args[0], out var command))
            {
                _output.WriteLine($"unknown command '{args[0]}'; try help");
                return true;
            }

            try
            {
                command(args);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is OverflowException)
            {
                _output.WriteLine($"{args[0]}: missing or wrong arguments");
            }
            catch (Orx.Core.CodeNotFoundException e)
            {
                _output.WriteLine($"{args[0]}: {e.Message}");
            }

            return true;
        }

        /// <summary>
        /// A tester's aid: unlocks a faction of the data.
        /// </summary>
        private void Unlock(string fraction)
        {
            if (!GameDataManager.Fractions.ContainsKey(fraction))
            {
                _output.WriteLine($"unlock: no faction {fraction}; try one of {string.Join(", ", GameDataManager.Fractions.Keys)}");
                return;
            }

            GlobalScope.FractionService.TryUnlockFaction(fraction);
            _output.WriteLine($"faction {fraction} playable {GlobalScope.FractionService.CanPlayFraction(fraction)}");
        }

        /// <summary>
        /// The language screen offers the languages of the data.
        /// </summary>
        private void Language(string code)
        {
            if (!LocalizationDataManager.Languages.ContainsKey(code))
            {
                _output.WriteLine($"language: no language {code}; try one of {string.Join(", ", LocalizationDataManager.Languages.Keys)}");
                return;
            }

            LocalizationDataManager.LoadLanguage(code);
        }

        /// <summary>
        /// Starts the player's progress again: the mission and the campaign scope are left, the
        /// saves cleared and the campaign scope built again on the new global services.
        /// </summary>
        private void Restart()
        {
            if (IsMissionRunning)
            {
                EndMission();
            }

            CampaignScope.End();
            GlobalScope.Restart(false, false, false);
            CampaignScope.Start();
        }

        private void PrintStatus()
        {
            var fractionService = GlobalScope.FractionService;
            _output.WriteLine($"progress points {GlobalScope.ProgressPointsService.ProgressPointsCount}");
            foreach (var fraction in GameDataManager.Fractions.Values)
            {
                _output.WriteLine($"faction {fraction.Code}: playable {fractionService.CanPlayFraction(fraction.Code)}, " +
                                  $"level {fractionService.GetCurrentFractionLevel(fraction.Code)}, " +
                                  $"experience {fractionService.GetFractionExperienceCount(fraction.Code)}");
            }
        }
    }
}
