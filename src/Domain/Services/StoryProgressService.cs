/*
 * Tracks which story parts are unsealed and revealed. Each story part from game data is built by a
 * factory, using the current progress points and one shared StoryProgressData. Every time progress
 * points are added, each part is asked to try unsealing against that data. Only revealed codes are
 * saved; the sealed state and the locked clan, commander and ascension sets live in
 * StoryProgressData.
 */
using Orx.Core.Domain.StoryParts;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public class StoryProgressService : BaseRevealProgressService<StoryProgressSaveModel>, IStoryProgressService
    {
        private readonly ProgressPointsService _progressPointsService;
        private readonly StoryProgressData _storyProgressData;
        /// <summary>
        /// Keyed by story part code; Dictionary.Add throws on a duplicate code in game data.
        /// </summary>
        private readonly Dictionary<string, IStoryPart> _storyParts = new Dictionary<string, IStoryPart>();
        /// <summary>
        /// Codes referenced by story page entries; only these count toward SomeItemsNeedsReveal.
        /// </summary>
        private readonly HashSet<string> _storyPartCodesFromStoryPages = new HashSet<string>();

        protected override SaveModelCode SaveModelCode => SaveModelCode.StoryProgressSaveModel;

        public HashSet<string> LockedOrxClans => _storyProgressData.LockedOrxClans;

        public HashSet<string> LockedOrxCommanders => _storyProgressData.LockedOrxCommanders;

        public HashSet<string> LockedAscensions => _storyProgressData.LockedAscensions;

        public StoryProgressService(IGameDataManager gameDataManager, ProgressPointsService progressPointsService, ILocalStorage localStorage)
            : this(gameDataManager, progressPointsService, localStorage, LoadData(localStorage, SaveModelCode.StoryProgressSaveModel))
        {
        }

        private StoryProgressService(IGameDataManager gameDataManager, ProgressPointsService progressPointsService, ILocalStorage localStorage, StoryProgressSaveModel saveModel) : base (localStorage, saveModel?.RevealedCodes)
        {
            _progressPointsService = progressPointsService;
            _storyProgressData = new StoryProgressData();

            foreach (var storyPartModel in gameDataManager.StoryParts.Values)
            {
                // Every part receives the same StoryProgressData instance, which also backs the
                // Locked properties.
                var storyPart = StoryPartFactory.GetStoryPart(storyPartModel, _progressPointsService.ProgressPointsCount, _storyProgressData);
                _storyParts.Add(storyPartModel.Code, storyPart);
            }

            CacheStoryPartCodesFromStoryPages(gameDataManager);

            // From here on, each addition of progress points triggers TryUnsealStoryParts.
            progressPointsService.OnProgressPointsAdded += TryUnsealStoryParts;
        }

        public override bool SomeItemsNeedsReveal()
        {
            foreach (var storyPart in _storyParts.Values)
            {
                // A part counts only when it is unsealed, linked from some story page and not yet
                // revealed.
                if (!storyPart.IsSealed && _storyPartCodesFromStoryPages.Contains(storyPart.Code) && !IsRevealed(storyPart.Code))
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsSealed(string storyPartCode)
        {
            // The indexer throws KeyNotFoundException for a code that is not a story part in game
            // data.
            return _storyParts[storyPartCode].IsSealed;
        }

        public override bool NeedsReveal(string storyPartCode)
        {
            // Because IsSealed is called here, NeedsReveal and Reveal also throw for unknown
            // codes.
            return base.NeedsReveal(storyPartCode) && !IsSealed(storyPartCode);
        }

        protected override StoryProgressSaveModel CreateSaveModel(HashSet<string> revealedCodes)
        {
            return new StoryProgressSaveModel(revealedCodes);
        }

        private void CacheStoryPartCodesFromStoryPages(IGameDataManager gameDataManager)
        {
            // build cache to check all revealed story parts
            foreach (var storyPageModel in gameDataManager.StoryPages)
            {
                if (storyPageModel.StoryPageEntries != null)
                {
                    foreach (var storyPageEntryModel in storyPageModel.StoryPageEntries)
                    {
                        // Entries without a StoryPartCode setting are ignored.
                        if (storyPageEntryModel.Settings.TryGetValue("StoryPartCode", out string storyPartCode))
                        {
                            _storyPartCodesFromStoryPages.Add(storyPartCode);
                        }
                    }
                }
            }
        }

        private void TryUnsealStoryParts(object sender, EventArgs e)
        {
            foreach (var storyPart in _storyParts.Values)
            {
                // Every part is retried with the current total; TryUnseal decides whether anything
                // changes.
                storyPart.TryUnseal(_storyProgressData, _progressPointsService.ProgressPointsCount);
            }
        }
    }
}
