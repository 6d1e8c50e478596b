/*
 * Keeps per-faction progress: experience, unlock state, first-run flag and the next rare-type
 * unlock index. All of it is loaded from local storage once in the constructor and written back
 * after each change. A level is 30 experience. The highest level is the number of qualifying
 * sealed cards that faction has in the game data. When a campaign finishes, experience is added up
 * to that cap. Each level gained becomes a progress point, which is passed to
 * ProgressPointsService and may unseal cards.
 */
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.Services
{
    public class FractionService : IFractionService
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly ILocalStorage _localStorage;
        private readonly ProgressPointsService _progressPointsService;
        /// <summary>
        /// In-memory copy of the saved infos, keyed by faction code. The methods change these
        /// entries in place, and Save writes the whole dictionary back.
        /// </summary>
        private readonly Dictionary<string, FractionInfoSaveModel> _fractionInfos;
        /// <summary>
        /// Every level costs the same amount, so level = experience / 30. For example, 75
        /// experience gives level 2.
        /// </summary>
        private const int ExperienceForLevel = 30;

        private string _lastPlayerFractionCode;
        public string LastPlayerFractionCode => _lastPlayerFractionCode;

        public FractionService(
            ILocalStorage localStorage,
            IGameDataManager gameDataManager,
            ProgressPointsService progressPointsService)
        {
            _localStorage = localStorage;
            _gameDataManager = gameDataManager;
            _progressPointsService = progressPointsService;

            var fractionSaveModel = _localStorage.Load<FractionSaveModel>(SaveModelCode.FractionSaveModel);
            // With no save present, play starts with an empty dictionary and a null last-played
            // code.
            _fractionInfos = fractionSaveModel?.Infos ?? new Dictionary<string, FractionInfoSaveModel>();
            _lastPlayerFractionCode = fractionSaveModel?.LastPlayerFractionCode;
        }

        /// <summary>
        /// Counts sealed, non-adviser cards of the faction. Only one card from each upgrade chain
        /// counts: a card with no upgrade list, a card with a one-entry list, or the card whose
        /// code is first in its list. Five such cards give a maximum level of 5, which is 150
        /// experience.
        /// </summary>
        public int GetFractionMaxLevel(string fractionCode)
        {
            return _gameDataManager.Cards.Values.Count(cardModel =>
                cardModel.IsSealed &&
                cardModel.FractionCode == fractionCode &&
                cardModel.CardType != CardType.Adviser &&
                (cardModel.UpgradeList == null ||
                 cardModel.UpgradeList.Length == 1 ||
                 cardModel.Code == cardModel.UpgradeList[0]));
        }

        /// <remarks>Null if max level is reached.</remarks>
        public int? GetExperienceCountForNextFractionLevel(string fractionCode)
        {
            // A faction with no saved info is at level 0, so it needs 30 experience.
            if (!_fractionInfos.ContainsKey(fractionCode))
            {
                return ExperienceForLevel;
            }

            if (!IsMaxLevel(fractionCode))
            {
                // Returns the total experience needed, not the amount still missing. At 75
                // experience the level is 2, so this gives 3 * 30 = 90.
                var nextLevel = GetCurrentFractionLevel(fractionCode) + 1;
                return nextLevel * ExperienceForLevel;
            }

            return null;
        }

        public int GetCurrentFractionLevel(string fractionCode)
        {
            if (_fractionInfos.ContainsKey(fractionCode))
            {
                return _fractionInfos[fractionCode].Experience / ExperienceForLevel;
            }

            return 0;
        }

        public int GetExperienceCountForLevel(int level)
        {
            return level * ExperienceForLevel;
        }

        public int GetLevelFromExperience(int experience)
        {
            return experience / ExperienceForLevel;
        }

        public int GetFractionExperienceCount(string fractionCode)
        {
            if (!_fractionInfos.ContainsKey(fractionCode))
            {
                return 0;
            }

            return _fractionInfos[fractionCode].Experience;
        }

        public bool IsFirstRun(string fractionCode)
        {
            // Counts as a first run when no info is saved, or when info exists but AlreadyPlayed
            // is still false.
            return !_fractionInfos.TryGetValue(fractionCode, out var faction) || !faction.AlreadyPlayed;
        }

        /// <summary>
        /// An empty code is logged and then treated as unavailable, not thrown.
        /// </summary>
        public bool IsAvailableFaction(string fractionCode)
        {
            if (string.IsNullOrEmpty(fractionCode))
            {
                UnityConsole.LogError($"FractionService - IsAvailableFaction: fractionCode = null.");
            }

            return !string.IsNullOrEmpty(fractionCode) &&
                   _gameDataManager.Fractions.TryGetValue(fractionCode, out var fractionModel) &&
                   IsAvailableFraction(fractionModel);
        }

        public bool CanPlayFraction(string fractionCode)
        {
            var fractionModel = _gameDataManager.Fractions[fractionCode];
            return CanPlayFraction(fractionModel);
        }

        public bool CanPlayFraction(FractionModel fractionModel)
        {
            if (!IsAvailableFraction(fractionModel))
            {
                return false;
            }

            // This faction code needs no saved unlock; it is playable whenever it is available.
            if (fractionModel.Code == "medieval")
            {
                return true;
            }

            var fractionCode = fractionModel.Code;
            // Every other faction needs a saved info with IsUnlocked set.
            return _fractionInfos.ContainsKey(fractionCode) && _fractionInfos[fractionCode].IsUnlocked;
        }

        public int GetFractionIndexOfNextCardUnlockRareType(string fractionCode)
        {
            if (!_fractionInfos.ContainsKey(fractionCode))
            {
                return 0;
            }

            return _fractionInfos[fractionCode].IndexOfNextCardUnlockRareType;
        }

        /// <summary>
        /// Creates the faction's info on first completion, marks it played and adds experience. It
        /// then records the faction as last played and saves. The returned set is null when no
        /// cards were unsealed.
        /// </summary>
        public HashSet<string> UpdateFractionsOnCampaignFinished(string factionCode, int campaignExperience)
        {
            if (!_fractionInfos.TryGetValue(factionCode, out var factionInfo))
            {
                factionInfo = new FractionInfoSaveModel(true);
                _fractionInfos.Add(factionCode, factionInfo);
            }

            factionInfo.AlreadyPlayed = true;
            var unsealedCards = AddFactionExperience(factionCode, campaignExperience, factionInfo);

            _lastPlayerFractionCode = factionCode;
            Save();

            return unsealedCards;
        }

        public void TryUnlockFaction(string factionCode)
        {
            // In demo settings, unlocks are neither applied nor saved.
            if (_gameDataManager.Settings.IsDemo)
            {
                return;
            }

            if (_fractionInfos.TryGetValue(factionCode, out var factionInfo))
            {
                factionInfo.IsUnlocked = true;
            }
            else
            {
                // The boolean passed here differs from the true passed in
                // UpdateFractionsOnCampaignFinished; these code paths do not show what it sets.
                _fractionInfos.Add(factionCode, new FractionInfoSaveModel(false));
            }
            Save();
        }

        private bool IsMaxLevel(string fractionCode)
        {
            if (_fractionInfos.ContainsKey(fractionCode))
            {
                var maxLevelExperienceCount = GetExperienceCountForMaxFractionLevel(fractionCode);
                // An exact match works because AddFactionExperience clamps experience to this cap.
                return _fractionInfos[fractionCode].Experience == maxLevelExperienceCount;
            }

            return false;
        }

        private int GetExperienceCountForMaxFractionLevel(string fractionCode)
        {
            return GetFractionMaxLevel(fractionCode) * ExperienceForLevel;
        }

        private HashSet<string> AddFactionExperience(
            string factionCode,
            int campaignExperience,
            FractionInfoSaveModel factionInfo)
        {
            HashSet<string> unsealedCards = null;

            // Zero or negative experience, or a faction already at the cap, changes nothing and
            // returns null.
            if (campaignExperience > 0 && !IsMaxLevel(factionCode))
            {
                var maxLevelExperienceCount = GetExperienceCountForMaxFractionLevel(factionCode);

                var oldExp = factionInfo.Experience;
                var oldLevel = factionInfo.Experience / ExperienceForLevel;

                // Caps experience at the maximum. If the cap is 120 and the old value is 100,
                // adding 50 stores 120.
                if (oldExp + campaignExperience > maxLevelExperienceCount)
                {
                    factionInfo.Experience = maxLevelExperienceCount;
                }
                else
                {
                    factionInfo.Experience += campaignExperience;
                }

                var newLevel = factionInfo.Experience / ExperienceForLevel;

                // The number of levels crossed, for example 100 to 120 is level 3 to 4, which
                // gives 1 point.
                var progressPoints = newLevel - oldLevel;

                if (progressPoints > 0)
                {
                    var fractionIndexOfNextCardUnlockRareType = factionInfo.IndexOfNextCardUnlockRareType;
                    // The unlock index and unsealed cards are updated only when the service
                    // accepts the points; otherwise the experience still stays added.
                    if (_progressPointsService.TryAddProgressPoints(
                            progressPoints,
                            factionCode,
                            fractionIndexOfNextCardUnlockRareType,
                            out var result))
                    {
                        factionInfo.IndexOfNextCardUnlockRareType = result.FractionIndexOfNextCardUnlockRareType;
                        unsealedCards = result.UnsealedCards;
                    }
                }
            }

            return unsealedCards;
        }

        private FractionSaveModel GetSaveModel()
        {
            return new FractionSaveModel(_fractionInfos, _lastPlayerFractionCode);
        }

        private static bool IsAvailableFraction(FractionModel fractionModel)
        {
            // Factions marked InDevelopment count as available only in the Debug application
            // environment.
            return !fractionModel.InDevelopment ||
                   Orx.Core.Environments.ApplicationEnvironment.Type == Orx.Core.Environments.Enums.ApplicationEnvironmentType.Debug;
        }

        private void Save()
        {
            _localStorage.Save(SaveModelCode.FractionSaveModel, GetSaveModel());
        }
    }
}
