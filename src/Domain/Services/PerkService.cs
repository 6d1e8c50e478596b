/*
 * Keeps the perk catalogue and the set of perks active in the current mission. The constructor
 * turns every perk model from game data into a Perk indexed by code. It then assembles the
 * starting mission perks from the campaign route, the mission, its weather, mission artifacts and
 * a campaign statistic, writing their ids into MissionPerkIds as it goes. Later changes go through
 * the add, remove and replace methods, which keep the list and the id set in step and announce
 * each change on the mission messenger. Artifacts added mid-mission arrive through Consume and
 * reuse that add path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Spells;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Services
{
    public class PerkService : BaseEntity, IPerkService, IMissionEventConsumer<ArtifactAddedToMissionEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        /// <summary>
        /// Built once in the constructor; Dictionary.Add throws if two perk models share a code.
        /// </summary>
        private readonly Dictionary<string, Perk> _perks;

        /// <summary>
        /// May hold the same Perk more than once, while MissionPerkIds keeps each id only once.
        /// </summary>
        public List<Perk> MissionPerks { get; }
        public HashSet<Guid> MissionPerkIds { get; set; }
        
        public PerkService(IMissionDataManager missionDataManager, CampaignService campaignService, IGameDataManager gameDataManager, MissionMessenger missionMessenger)
        {
            _missionMessenger = missionMessenger;

            var orxPerkCodes = campaignService.Campaign.NextMissionPerks;
            var campaignStatistic = campaignService.Campaign.Statistic;
            
            PerkModel[] perkModels = gameDataManager.Perks.Values.ToArray();
            _perks = new Dictionary<string, Perk>(perkModels.Length);
            foreach (PerkModel perkModel in perkModels)
            {
                _perks.Add(perkModel.Code, new Perk(perkModel));
            }
            
            // Must exist before GetMissionPerks runs, because that method writes every starting
            // perk id into it.
            MissionPerkIds = new HashSet<Guid>();

            // Starting perks are placed directly into the list and set, so no added-perk events
            // are raised for them.
            MissionPerks = GetMissionPerks(missionDataManager.Mission, orxPerkCodes, missionDataManager.MissionArtifactSettings.MissionArtifactPerkCodes, campaignStatistic,
                gameDataManager);

            // Register mission event consumers
            missionMessenger.Register<ArtifactAddedToMissionEventArgs>(MissionEvent.ArtifactAddedToMission, this);
        }

        /// <summary>
        /// Throws a KeyNotFoundException naming the code instead of returning null, so an unknown
        /// code in any perk source stops mission setup in GetMissionPerks.
        /// </summary>
        public Perk GetPerk(string perkCode)
        {
            if (!_perks.TryGetValue(perkCode, out var perk))
            {
                throw new KeyNotFoundException($"PerkService: Perk with code {perkCode} is not found!");
            }

            return perk;
        }

        public void AddMissionPerk(Perk perk)
        {
            MissionPerks.Add(perk);
            MissionPerkIds.Add(perk.Id);
            _missionMessenger.Invoke(new MissionPerkAddedEventArgs(perk));
        }
        
        public void RemoveMissionPerk(Perk perk)
        {
            // List.Remove drops only the first matching entry, whereas the id leaves the set
            // outright.
            MissionPerks.Remove(perk);
            MissionPerkIds.Remove(perk.Id);
            _missionMessenger.Invoke(new MissionPerkRemovedEventArgs(perk));
        }
        
        /// <summary>
        /// Raises a single replaced event rather than a removed event and an added one.
        /// </summary>
        public void ReplaceMissionPerk(Perk currentPerk, Perk nextPerk)
        {
            MissionPerks.Remove(currentPerk);
            MissionPerkIds.Remove(currentPerk.Id);
            MissionPerks.Add(nextPerk);
            MissionPerkIds.Add(nextPerk.Id);
            _missionMessenger.Invoke(new MissionPerkReplacedEventArgs(currentPerk, nextPerk));
        }

        public void Consume(ArtifactAddedToMissionEventArgs eventArgs)
        {
            if (eventArgs.PerkCodes != null)
            {
                foreach (string perkCode in eventArgs.PerkCodes)
                {
                    // Uses the indexer rather than GetPerk, so an unknown code throws the
                    // dictionary's plain KeyNotFoundException; each found perk goes through
                    // AddMissionPerk and raises its own event.
                    Perk perk = _perks[perkCode];
                    AddMissionPerk(perk);
                }
            }
        }
        
        /// <summary>
        /// Result order: route perks, mission perks, weather perks, artifact perks, then the
        /// statistic perk.
        /// </summary>
        private List<Perk> GetMissionPerks(Mission mission, List<string> nextMissionPerks, HashSet<string> artifactMissionPerkCodes, 
            CampaignStatistic statistic, IGameDataManager gameDataManager)
        {
            var missionPerks = new List<Perk>();
            
            // Perks for route
            if (nextMissionPerks != null && nextMissionPerks.Count > 0)
            {
                foreach (string nextPerkCode in nextMissionPerks)
                {
                    Perk perk = GetPerk(nextPerkCode);
                    missionPerks.Add(perk);
                    MissionPerkIds.Add(perk.Id);
                }
            }
            
            // Perks for mission code
            if (mission.PerkCodes != null)
            {
                var length = mission.PerkCodes.Length;
                for (var i = 0; i < length; i++)
                {
                    string missionPerkCode = mission.PerkCodes[i];
                    Perk perk = GetPerk(missionPerkCode);
                    missionPerks.Add(perk);
                    MissionPerkIds.Add(perk.Id);
                }
            }

            // Perks for weather
            if (mission.Weather.MissionPerkCodes != null)
            {
                var length = mission.Weather.MissionPerkCodes.Length;
                for (var i = 0; i < length; i++)
                {
                    string weatherPerkCode = mission.Weather.MissionPerkCodes[i];
                    Perk perk = GetPerk(weatherPerkCode);
                    missionPerks.Add(perk);
                    MissionPerkIds.Add(perk.Id);
                }
            }
            
            // Perks from artifacts
            foreach (string missionPerkCode in artifactMissionPerkCodes)
            {
                Perk perk = GetPerk(missionPerkCode);
                missionPerks.Add(perk);
                MissionPerkIds.Add(perk.Id);
            }

            // Perks by statistic  
            if (statistic.AoEDamageDealt >= gameDataManager.OrxTacticSettings.AoEDamageDealtOnEnableOrxMind)
            {
                // The threshold is inclusive: with a threshold of 500, an AoE damage total of
                // exactly 500 already adds this perk.
                Perk perk = GetPerk("perk_orx_mind_split_up");
                missionPerks.Add(perk);
                MissionPerkIds.Add(perk.Id);
            }

            return missionPerks;
        }
    }
}
