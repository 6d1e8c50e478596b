/*
 * Holds process-wide game state: local storage, the game data manager, the seasonal event picked
 * from today's date, and the progress services. TryInit stores the two dependencies and the date
 * event, then builds the services through Start. Restart clears storage and calls Start again.
 * Start's constructors take LocalStorage and GameDataManager, and only TryInit assigns them, so
 * Restart is meant to run after TryInit. The date event is chosen once in TryInit and is not
 * recomputed by Restart.
 */
using System;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.Utils;

namespace Orx.Core.Domain.Environments
{
    public static class GlobalScope
    {
        public static bool IsActive { get; private set; }

        public static DateEvent DateEvent { get; private set; }
        public static IGameDataManager GameDataManager { get; private set; }
        public static ILocalStorage LocalStorage { get; private set; }

        public static ProgressPointsService ProgressPointsService { get; private set; }
        public static FractionService FractionService { get; private set; }
        public static IStoryProgressService StoryProgressService { get; private set; }
        public static IFractionCardsProgressService FractionCardsProgressService { get; private set; }
        public static IArtifactCardsProgressService ArtifactCardsProgressService { get; private set; }
        public static IOrxCardsProgressService OrxCardsProgressService { get; private set; }
        public static ITutorialEventsProgressService TutorialEventsProgressService { get; private set; }
        public static IAdviserCardsProgressService AdviserCardsProgressService { get; private set; }

        public static void TryInit(ILocalStorage localStorage, IGameDataManager gameDataManager)
        {
            // IsActive is set before any other work, so any later call returns at once and keeps
            // the first storage and data manager.
            if (IsActive)
            {
                return;
            }

            IsActive = true;

            LocalStorage = localStorage;
            GameDataManager = gameDataManager;
            DateEvent = GetDateEvent(gameDataManager);
            Start();

            // This setting is read from the GameDataManager singleton, not from the
            // gameDataManager argument.
            if (Orx.Core.GameData.GameDataManager.Instance.Settings.WithAllBorealCards)
            {
                FractionService.TryUnlockFaction("slav");
                ProgressPointsService.TryAddProgressPoints(1000, "slav", 0, out _);
            }
        }

        public static void Restart(bool withSettingsReset, bool demoAllMedievalCards, bool withAllBorealCards)
        {
            if (withSettingsReset)
            {
                // With a settings reset the whole storage is cleared; otherwise only the save
                // models are.
                LocalStorage.ClearAll();
            }
            else
            {
                LocalStorage.ClearAllSaveModels();
            }

            // Builds new service instances over the cleared storage and replaces the ones already
            // held.
            Start();

            if (demoAllMedievalCards)
            {
                ProgressPointsService.TryAddProgressPoints(1000, "medieval", 0, out _);
            }

            if (withAllBorealCards)
            {
                FractionService.TryUnlockFaction("slav");
                ProgressPointsService.TryAddProgressPoints(1000, "slav", 0, out _);
            }
        }

        /// <summary>
        /// The order of construction matters: ProgressPointsService takes
        /// FractionCardsProgressService, and FractionService and StoryProgressService take
        /// ProgressPointsService, so each must exist before the service that uses it.
        /// </summary>
        private static void Start()
        {
            FractionCardsProgressService = new FractionCardsProgressService(LocalStorage, GameDataManager);
            ProgressPointsService = new ProgressPointsService(LocalStorage, FractionCardsProgressService);
            FractionService = new FractionService(LocalStorage, GameDataManager, ProgressPointsService);
            StoryProgressService = new StoryProgressService(GameDataManager, ProgressPointsService, LocalStorage);
            ArtifactCardsProgressService = new ArtifactCardsProgressService(LocalStorage, GameDataManager);
            OrxCardsProgressService = new OrxCardsProgressService(LocalStorage, GameDataManager);
            TutorialEventsProgressService = new TutorialEventsProgressService(LocalStorage);
            AdviserCardsProgressService = new AdviserCardsProgressService(LocalStorage, GameDataManager);
        }

        /// <summary>
        /// Compares the current local time in ticks with the configured windows, and Halloween is
        /// checked first so it wins where the two windows overlap. Each end day gets one day added,
        /// so the whole end day counts.
        /// </summary>
        private static DateEvent GetDateEvent(IGameDataManager gameDataManager)
        {
            var ticks = DateTime.Now.Ticks;
            if (ticks >= gameDataManager.Settings.HalloweenStartDay.DateTime.Ticks &&
                ticks <= gameDataManager.Settings.HalloweenEndDay.DateTime.AddDays(1).Ticks)
            {
                return DateEvent.Halloween;
            }

            // Unlike the Halloween check this one uses OR. A moment matches if it is on or after
            // the start, or no later than one day after the end.
            if (ticks >= gameDataManager.Settings.NewYearStartDay.DateTime.Ticks ||
                ticks <= gameDataManager.Settings.NewYearEndDay.DateTime.AddDays(1).Ticks)
            {
                return DateEvent.NewYear;
            }

            return DateEvent.Empty;
        }
    }
}
