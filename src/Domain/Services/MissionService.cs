/*
 * Decides how one mission ends. Start subscribes to the mission messenger for card, boss and
 * destruction events. Defeating the boss is a win: boreal unit data is written back into campaign
 * cards, the campaign node is finished with rewards and statistics, and the mission scope ends.
 * Losing the last mission objective, or calling ForceLose, raises a lose event and ends the scope.
 * Played exhausted cards block locations and added cards can unblock them, which
 * GetSuitableHandCards takes into account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using MissionMessenger = Orx.Core.Domain.Messengers.MissionMessenger;

namespace Orx.Core.Domain.Services
{
    public class MissionService : BaseEntity,
        IMissionEventConsumer<CastleDestroyedEventArgs>,
        IMissionEventConsumer<BuildingDestroyedEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly MissionStatisticService _missionStatisticService;
        private readonly IMissionDataManager _missionDataManager;
        private readonly CampaignService _campaignService;
        private readonly BossService _bossService;
        private readonly BlockedLocationService _blockedLocationService;
        private readonly ITargetObserver _targetObserver;
        private readonly WarriorService _warriorService;

        public MissionService(MissionMessenger missionMessenger,
            CampaignService campaignService,
            MissionStatisticService missionStatisticService,
            IMissionDataManager missionDataManager,
            BossService bossService,
            BlockedLocationService blockedLocationService,
            ITargetObserver targetObserver,
            WarriorService warriorService)
        {
            _missionMessenger = missionMessenger;
            _campaignService = campaignService;
            _missionStatisticService = missionStatisticService;
            _missionDataManager = missionDataManager;
            _bossService = bossService;
            _blockedLocationService = blockedLocationService;
            _targetObserver = targetObserver;
            _warriorService = warriorService;
        }

        /// <summary>
        /// Must run before the mission's events arrive; a second call would register every handler
        /// again.
        /// </summary>
        public void Start()
        {
            _missionMessenger.OnCardAdded += OnCardAdded;
            _missionMessenger.OnBossDefeated += Win;
            _missionMessenger.OnCardPlayed += OnCardPlayed;
            _missionMessenger.Register<CastleDestroyedEventArgs>(MissionEvent.CastleDestroyed, this);
            _missionMessenger.Register<BuildingDestroyedEventArgs>(MissionEvent.BuildingDestroyed, this);
        }

        private void OnCardAdded(object sender, CardAddedEventArgs e)
        {
            var missionCard = _missionDataManager.MissionCards[e.MissionCardId];
            // Adding a card can lift the location blocks tied to that card's data.
            _blockedLocationService.TryUnblockLocations(missionCard.CardData);
        }

        public void Win()
        {
            UnityEngine.Debug.LogWarning("Mission Win!");

            // Boreal unit state is copied into the campaign cards before they go to
            // FinishActiveNode, so the saved campaign holds it.
            UpdateCampaignBorealUnitData(_missionDataManager.CurrentCampaignCards);

            var parameters = new FinishNodeParameters
            {
                Rewards = GetMissionRewards(),
                Cards = _missionDataManager.CurrentCampaignCards,
                CorruptionIncrement = _missionDataManager.Mission.CorruptionIncrement,
                OrxCardRewardCountIncrement = _missionDataManager.World.OrxCardRewardCountIncrement,
                Statistic = _missionStatisticService.GetMissionStatistic()
            };
            _campaignService.FinishActiveNode(parameters);
            // The win event is raised after the campaign node is finished and saved; the mission
            // scope ends last.
            _missionMessenger.Invoke(new WinEventArgs());

            MissionScope.End();
        }
        
        /// <summary>
        /// Writes back only units linked to a card present in the current campaign cards whose card
        /// data has no UniversalCardTag; all other units are skipped.
        /// </summary>
        private void UpdateCampaignBorealUnitData(Dictionary<Guid, CampaignCard> currentCampaignCards)
        {
            foreach (var kvp in _warriorService.BorealUnits)
            {
                if (kvp.Value.ConnectedCardId.HasValue
                    && currentCampaignCards.TryGetValue(kvp.Value.ConnectedCardId.Value, out var campaignCard)
                    && string.IsNullOrEmpty(campaignCard.CardData.UniversalCardTag))
                {
                    campaignCard.UpdateCampaignBorealUnitData(kvp.Value.GetCampaignBorealUnitData());
                }
            }
        }

        private string[] GetMissionRewards()
        {
            var missionModel = GameDataManager.Instance.Missions.GetItem(_missionDataManager.Mission.Code);
            // A mission without its own reward list falls back to the single default reward code.
            return missionModel.Rewards ?? new[] { GameDataManager.Instance.Settings.DefaultMissionRewardCode };
        }

        public void ForceLose()
        {
            LoseInner();
        }

        private void LoseInner()
        {
            UnityEngine.Debug.LogWarning("Mission Lost!");
            // The lose event carries the boss model from BossService.
            _missionMessenger.Invoke(new LoseEventArgs(_bossService.BossModel));

            MissionScope.End();
        }
        /// <summary>
        /// Both destruction events re-check the objectives; the mission is lost once none remain.
        /// </summary>
        public void Consume(CastleDestroyedEventArgs eventArgs) => CheckMissionObjective();
        public void Consume(BuildingDestroyedEventArgs eventArgs) => CheckMissionObjective();

        private void OnCardPlayed(object sender, CardPlayedEventArgs e)
        {
            var missionCard = e.MissionCard;
            // Only exhausted cards add blocked locations.
            if (missionCard.IsExhausted)
            {
                _blockedLocationService.AddBlockedLocationsIfAny(missionCard);
            }
        }

        private void CheckMissionObjective()
        {
            if (_targetObserver.MissionObjectives.Count == 0)
                LoseInner();
        }


        /// <summary>
        /// Returns the ids of tile cards in hand that can be placed at the location, in hand order.
        /// Suitability goes through a cache keyed by location and card code, with the
        /// blocked-location check passed in as the way to compute it.
        /// </summary>
        public List<Guid> GetSuitableHandCards(Point location)
        {
            var handCardsCopy = _missionDataManager.HandCards;
            var result = new List<Guid>(handCardsCopy.Count);
            foreach (var missionCardId in handCardsCopy)
            {
                var cardData = _missionDataManager.MissionCards[missionCardId].CardData;
                if (cardData.CardType == CardType.Tile
                    && _missionDataManager.LocationsIsSuitableCache.IsSuitable(location, cardData.Code, () =>
                        _blockedLocationService.GetIsSuitable(location, cardData)))
                    result.Add(missionCardId);
            }

            return result;
        }

        /// <summary>
        /// Throws unless a campaign exists and its active node is a Mission node. The mission takes
        /// its code, seed, commander and optional boss from that node, and the campaign mode and
        /// act code from the campaign.
        /// </summary>
        public static Mission CreateMission(CampaignService campaignService,
            MissionMessenger missionMessenger,
            IGameDataManager gameDataManager,
            IStoryProgressService storyProgressService,
            ArtifactSettings missionArtifactSettings)
        {
            if (campaignService?.Campaign is null)
                throw new ApplicationException($"{nameof(MissionService)}: Campaign not found!");

            var activeNode = campaignService.Campaign.ActiveNode;
            if (activeNode == null)
                throw new ApplicationException($"{nameof(MissionService)}: Activate campaign node before!");

            switch (activeNode.Type)
            {
                case ActNodeType.Mission:
                    break;
                default:
                    throw new ApplicationException($"{nameof(MissionService)}: Invalid node type {activeNode.Type}!");
            }

            var mission = new Mission(
                activeNode.NodeCode,
                activeNode.Seed,
                activeNode.Mission.OrxCommanderCode,
                activeNode.Mission.BossModel?.Code,
                missionArtifactSettings,
                gameDataManager,
                missionMessenger,
                campaignService,
                storyProgressService,
                campaignService.Campaign.CampaignMode,
                campaignService.Campaign.ActiveAct.ActCode);
            return mission;
        }

        public void KillAllNonMainPlayerBuildings()
        {
            // Iterates a ToArray snapshot, so the loop is unaffected if Kill changes the
            // dictionary.
            foreach (var building in _missionDataManager.Buildings.Values.ToArray())
            {
                if (!building.IsMissionObjective && building.IsOnPlayerSide)
                    building.Kill(false);
            }

            // Castles are collected from every castle part, objective parts included, so their
            // towers are killed even when the part itself is spared; the set holds each castle
            // once.
            var castles = new HashSet<Castle>();
            foreach (var castlePart in _missionDataManager.CastleParts.Values.ToArray())
            {
                if (castlePart.Structure is Castle castle)
                    castles.Add(castle);

                if (!castlePart.IsMissionObjective)
                    castlePart.Kill(false);
            }

            foreach (var tower in castles.SelectMany(castle => castle.Towers))
            {
                tower.Kill(false);
            }
        }

        /// <summary>
        /// Same selection as KillAllNonMainPlayerBuildings, restoring each item instead of killing
        /// it.
        /// </summary>
        public void RestoreAllNonMainPlayerBuildings()
        {
            foreach (var building in _missionDataManager.Buildings.Values.ToArray())
            {
                if (!building.IsMissionObjective && building.IsOnPlayerSide)
                    building.Restore();
            }

            var castles = new HashSet<Castle>();
            foreach (var castlePart in _missionDataManager.CastleParts.Values.ToArray())
            {
                if (castlePart.Structure is Castle castle)
                    castles.Add(castle);

                if (!castlePart.IsMissionObjective)
                    castlePart.Restore();
            }

            foreach (var tower in castles.SelectMany(castle => castle.Towers))
            {
                tower.Restore();
            }
        }
    }
}
