/*
 * Holds the state of one campaign run: the acts and their node stages, the player's deck,
 * artifacts, corruption, crowns, pending rewards and the questions that can gate play. A new run
 * and a run loaded from a save model both go through a shared private constructor and end with the
 * same shape of state, and ToSaveModel writes that state back out. Play runs through
 * TryActivateNode, then FinishActiveNode, then RewardFinish, and questions can stop activation
 * partway. Changing the active act or the corruption level recomputes mission perks and reward
 * weight increments. Cards is rebuilt from the persistent deck plus the commander cards of the
 * upcoming mission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Question;
using Orx.Core.Domain.Services;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using Orx.Core.SaveData.Models;
using Orx.Core.SaveData.Models.ContentVersion10;
using Orx.Core.SaveData.Models.ContentVersion6;
using Orx.Core.Utils;

namespace Orx.Core.Domain
{
    /// <summary>
    /// Two internal constructors chain into one private constructor; that private constructor
    /// writes corruption straight to the backing fields because the messenger is not assigned yet
    /// when it runs.
    /// </summary>
    public class Campaign
    {
        #region Fields

        private readonly IGameDataManager _gameDataManager;
        private readonly CampaignMessenger _campaignMessenger;
        /// <summary>
        /// Besides creating rewards and questions, this service's CrownShop blocks node activation
        /// while it is non-null.
        /// </summary>
        private readonly ICampaignService _campaignService;
        private readonly IArtifactCardsProgressService _artifactCardsProgressService;
        private readonly IAdviserCardsProgressService _adviserCardsProgressService;
        private readonly IOrxCardsProgressService _orxCardsProgressService;
        
        /// <summary>
        /// Perks that apply to the next mission only; FinishActiveNode clears them after a mission
        /// node and they are saved separately from the act and corruption perks.
        /// </summary>
        private readonly List<string> _nextOneMissionPerks = new List<string>();
        /// <summary>
        /// Perks from the active act and the current corruption level, kept as a list; the act
        /// setter and the corruption-level path each remove the codes they added when their source
        /// changes.
        /// </summary>
        private readonly List<string> _missionPerks = new List<string>();

        private Act _activeAct;
        
        /// <summary>
        /// Set once in the private constructor from the fraction service; it picks the extra
        /// first-run start cards and is passed to question selection.
        /// </summary>
        private readonly bool _isFirstRunOnFraction;
        
        /// <summary>
        /// Upper bound read from Settings.MaxCorruptedValue; the CorruptionValue setter clamps into
        /// 0..this value.
        /// </summary>
        private readonly int _maxCorruptionValue;
        private int _corruptionValue;
        private int _corruptionLevel;
        private int _crownsCount;

        /// <summary>
        /// Ids of the commander cards that UpdateCampaignCards adds to Cards for the upcoming
        /// mission; FinishActiveNode uses them to keep those cards out of the persistent deck.
        /// </summary>
        private readonly HashSet<Guid> _missionNodeCommanderCards = new HashSet<Guid>();
        /// <summary>
        /// The player's own deck, which is saved; Cards is a copy of it plus the temporary
        /// commander cards.
        /// </summary>
        private Dictionary<Guid, CampaignCard> _persistentCards;
        private int _earnedExperience;
        
        /// <summary>
        /// Ids of rewards whose selectable cards are already recorded; HashSet.Add returning false
        /// stops a reward from being recorded twice.
        /// </summary>
        private readonly HashSet<Guid> _savedRewardIds;

        private readonly HashSet<string> _passedQuestionCodes;
        /// <summary>
        /// Question raised after a node or after rewards; while it is unpassed it takes priority in
        /// CurrentQuestion.
        /// </summary>
        private IQuestion _lastPostQuestion;

        /// <summary>
        /// These four maps are recomputed by UpdateRewardIncrements whenever the active act or the
        /// corruption level changes.
        /// </summary>
        private Dictionary<int, int> _rewardTiersIncrement;
        private Dictionary<CardRareType, int> _rewardRareTypesIncrement;
        private Dictionary<CardSuperType, int> _rewardCardSuperTypesIncrement;
        private Dictionary<CardRareType, int> _rewardOrxRareTypesIncrement;

        #endregion

        #region Properties

        /// <summary>
        /// Card codes of owned artifacts; not saved, so the load constructor rebuilds it from
        /// Artifacts.
        /// </summary>
        public HashSet<string> UniqueArtifactCardCodes { get; } = new HashSet<string>();
        /// <summary>
        /// Pending rewards; while any exist, CanCreateQuestion refuses to build pre or post
        /// questions.
        /// </summary>
        public List<IReward> Rewards { get; } = new List<IReward>(ListCapacity.MaxRewardsCount);
        public string CampaignCode { get; }
        public string FractionCode { get; }
        public string SubFractionCode { get; }

        public int MaxCorruptionValue => _maxCorruptionValue;
        /// <summary>
        /// Card codes that can still turn up in this campaign; gaining an artifact removes its card
        /// code.
        /// </summary>
        public HashSet<string> AvailableCampaignCards { get; }
        public List<string> RewardUsedCardCodes { get; }
        public List<string> RewardSelectedCardCodes { get; }
        /// <summary>
        /// For a new run this is a random number below 999999999 and seeds the Random used to
        /// generate the acts.
        /// </summary>
        public int Seed { get; }
        public Act[] Acts { get; }
        
        public Act ActiveAct
        {
            get => _activeAct;
            private set
            {
                // Acts are compared by ActCode, so assigning the same act again does nothing; both
                // null counts as equal.
                if (_activeAct?.ActCode != value?.ActCode)
                {
                    // Remove perks from prev act
                    if (_activeAct?.Perks != null)
                    {
                        foreach (string perkCode in _activeAct.Perks)
                        {
                            // List.Remove drops one occurrence per code, which balances the one
                            // AddRange of the same act's perks.
                            _missionPerks.Remove(perkCode);
                        }
                    }

                    _activeAct = value;

                    // Add perks from new act
                    if (_activeAct?.Perks != null)
                    {
                        _missionPerks.AddRange(_activeAct.Perks);
                    }
                    // The increments combine act and corruption weights, so a new act means new
                    // values.
                    UpdateRewardIncrements();
                }
            }
        }
        
        /// <summary>
        /// Scans every stage of the active act for the node in the Active state; ActiveAct must be
        /// non-null, and HasDeterminedActNodeWithMission checks that before reading this.
        /// </summary>
        public ActNode ActiveNode => ActiveAct.Nodes.SelectMany(x => x).FirstOrDefault(x => x.State == ActNodeState.Active);
        public List<string> Artifacts { get; }
        public Dictionary<Guid, CampaignCard> Cards { get; }
        public CampaignStatistic Statistic { get; }
        public int CampaignExperience => _earnedExperience;

        public int CorruptionValue
        {
            get => _corruptionValue;
            private set
            {
                // Clamp example: max 100, current 90, adding 25 gives 115, which is stored as 100;
                // a result of -5 is stored as 0.
                if (value > _maxCorruptionValue)
                {
                    value = _maxCorruptionValue;
                }
                if (value < 0)
                {
                    value = 0;
                }
                
                // Only a real change recomputes the level and sends CorruptionValueUpdated, so a
                // clamped no-op sends nothing.
                if (_corruptionValue != value)
                {
                    _corruptionValue = value;
                    CorruptionLevel = CorruptionHelper.GetCorruptionLevel(_corruptionValue, _maxCorruptionValue, _gameDataManager.CorruptionLevels.Count);
                    _campaignMessenger.CorruptionValueUpdated();
                }
            }
        }

        public int CorruptionLevel
        {
            get { return _corruptionLevel; }
            private set
            {
                // The perk swap reads the old level before the field is overwritten, and
                // UpdateRewardIncrements and ModifyOrxCardTiers read the new level, so this order
                // is needed.
                if (_corruptionLevel != value)
                {
                    UpdateMissionPerksOnCorruptionLevelChanged(value, _corruptionLevel);

                    _corruptionLevel = value;
                    UpdateRewardIncrements();
                    ModifyOrxCardTiers(CorruptionLevel);
                }
            }
        }

        public int CrownsCount
        {
            get => _crownsCount;
            private set
            {
                // Overspending is logged and floored: 3 crowns minus 5 gives -2, which becomes 0.
                if (value < 0)
                {
                    UnityConsole.LogError($"Attempt to set crowns to negative value: {value}!");
                    value = 0;
                }

                if (_crownsCount != value)
                {
                    _crownsCount = value;
                    _campaignMessenger.CrownsCountChanged();
                }
            }
        }

        public Dictionary<int, int> RewardTiersIncrement => _rewardTiersIncrement;
        public Dictionary<CardRareType, int> RewardRareTypesIncrement => _rewardRareTypesIncrement;
        public Dictionary<CardSuperType, int> RewardCardSuperTypesIncrement => _rewardCardSuperTypesIncrement;
        public Dictionary<CardRareType, int> RewardOrxRareTypesIncrement => _rewardOrxRareTypesIncrement;

        /// <summary>
        /// A new list on each call; Union removes duplicate codes shared by the lasting and the
        /// one-mission perks.
        /// </summary>
        public List<string> NextMissionPerks => _missionPerks.Union(_nextOneMissionPerks).ToList();
        public bool IsDemoFinished { get; private set; }
        /// <summary>
        /// Id of a node that passed CanActivateNode but was stopped by a question; while it is set,
        /// CanActivateNode rejects every other node.
        /// </summary>
        public int? LastTryNodeActivateId { get; private set; }

        public IQuestion CurrentQuestion
        {
            get
            {
                // An unpassed post question wins; otherwise the pre question of the node waiting
                // in LastTryNodeActivateId is returned, which can be null.
                if (_lastPostQuestion != null && !_lastPostQuestion.IsPassed)
                {
                    return _lastPostQuestion;
                }

                if (LastTryNodeActivateId == null)
                {
                    return null;
                }

                // GetNodeById uses First, so the saved id must exist in some act.
                return GetNodeById(LastTryNodeActivateId.Value).PreQuestion;
            }
        }

        public string NextOneMissionWeather { get; private set; }
        public HashSet<string> EncounteredNewArtifactCards { get; }
        public HashSet<string> EncounteredNewAdviserCards { get; }
        public HashSet<string> EncounteredNewOrxCards { get; }
        public CampaignMode CampaignMode { get; }
        public string[] Ascensions { get; }
        public string FactionStandaloneMainBuildingCode { get; }
        #endregion

        #region Initialization
        /// <summary>
        /// Restores a saved campaign; the chained constructor has already set codes, seed,
        /// corruption, mode and the card progress services.
        /// </summary>
        internal Campaign(CampaignSaveModelv10 saveModel,
            IGameDataManager gameDataManager,
            CampaignMessenger campaignMessenger,
            CampaignService campaignService, 
            IStoryProgressService storyProgressService,
            IFractionService fractionService,
            IArtifactCardsProgressService artifactCardsProgressService, 
            IOrxCardsProgressService orxCardsProgressService,
            IAdviserCardsProgressService adviserCardsProgressService) 
            : this(saveModel.FractionCode,
                  saveModel.SubFractionCode,
                  saveModel.CampaignCode, 
                  saveModel.Seed, 
                  saveModel.CorruptionValue, 
                  saveModel.CampaignMode,
                  gameDataManager, 
                  artifactCardsProgressService,
                  fractionService,
                  adviserCardsProgressService)
        {
            _campaignMessenger = campaignMessenger;
            _campaignService = campaignService;
            _orxCardsProgressService = orxCardsProgressService;

            _earnedExperience = saveModel.EarnedExperience;
            // Assigned to the field so that loading does not send CrownsCountChanged.
            _crownsCount = saveModel.CrownsCount;
            Statistic = new CampaignStatistic(saveModel.Statistic);
            Artifacts = saveModel.Artifacts.ToList();
            
            // Rebuilds UniqueArtifactCardCodes by scanning all card data for cards whose
            // ArtifactCode is owned.
            foreach (var card in gameDataManager.Cards.Values)
            {
                if (!string.IsNullOrEmpty(card.ArtifactCode) && Artifacts.Contains(card.ArtifactCode))
                {
                    UniqueArtifactCardCodes.Add(card.Code);
                }
            }
            
            // A missing ascension list becomes an empty array.
            Ascensions = saveModel.Ascensions ?? Array.Empty<string>();
            AvailableCampaignCards = new HashSet<string>(saveModel.AvailableCampaignCards);
            _savedRewardIds = saveModel.SavedRewardIds;
            RewardUsedCardCodes = saveModel.RewardUsedCardCodes;
            RewardSelectedCardCodes = saveModel.RewardSelectedCardCodes;

            EncounteredNewArtifactCards = new HashSet<string>(saveModel.EncounteredNewArtifactCards);
            // A null adviser set falls back to an empty set.
            EncounteredNewAdviserCards = saveModel.EncounteredNewAdviserCards ?? new HashSet<string>();
            EncounteredNewOrxCards = new HashSet<string>(saveModel.EncounteredNewOrxCards);

            _persistentCards = new Dictionary<Guid, CampaignCard>(ListCapacity.CardsCapacity);
            // Loaded cards keep their saved ids, and CardAdded is sent once per card.
            for (int i = 0, n = saveModel.Cards.Length; i < n; i++)
            {
                var card = new CampaignCard(saveModel.Cards[i], gameDataManager);
                _persistentCards.Add(card.Id, card);
                _campaignMessenger.CardAdded();
            }

            // Saved rewards replace the initializer list; with none saved, Rewards stays the empty
            // list from the initializer.
            if (saveModel.Rewards != null)
            {
                Rewards = new List<IReward>();
                for (int i = 0; i < saveModel.Rewards.Length; i++)
                {
                    Rewards.Add(new Reward(saveModel.Rewards[i], null, null, campaignService, gameDataManager));
                }
            }

            if (saveModel.PostQuestionSaveModel != null)
            {
                QuestionSaveModel questionSaveModel = saveModel.PostQuestionSaveModel;
                // A saved post question whose code is no longer in game data is dropped.
                if (gameDataManager.Questions.TryGetItem(questionSaveModel.Code, out QuestionModel questionModel))
                {
                    _lastPostQuestion = QuestionFactory.GetQuestion(questionSaveModel, questionModel, campaignService, gameDataManager);
                }
            }
            _passedQuestionCodes = saveModel.PassedQuestionCodes;
            LastTryNodeActivateId = saveModel.LastTryNodeActivateId;

            Acts = new Act[saveModel.Acts.Length];
            var campaignData = gameDataManager.Campaigns[saveModel.CampaignCode];
            // Saved act i is paired with campaign data act i by index; the first act not yet
            // passed becomes active, and its setter adds the act perks and computes increments. If
            // every act is passed, ActiveAct stays null.
            for (int i = 0; i < saveModel.Acts.Length; i++)
            {
                var actData = saveModel.Acts[i];
                var act = new Act(actData, campaignData.Acts[i], FractionCode, SubFractionCode, i, gameDataManager, campaignService, storyProgressService, campaignMessenger);
                Acts[i] = act;

                if (ActiveAct == null && !act.IsPassed)
                {
                    ActiveAct = act;
                }
            }

            if (saveModel.NextOneMissionPerks != null)
            {
                _nextOneMissionPerks.AddRange(saveModel.NextOneMissionPerks);
            }

            NextOneMissionWeather = saveModel.NextOneMissionWeather;

            // Builds Cards from the loaded deck plus the commander cards of the next mission.
            UpdateCampaignCards();
        }

        /// <summary>
        /// Starts a new run: seed from a true random source, corruption from settings, mode from
        /// the date event.
        /// </summary>
        internal Campaign(string campaignCode, string fractionCode, string subFractionCode,
            List<string> selectedAscensionCodes,
            IGameDataManager gameDataManager, 
            CampaignMessenger campaignMessenger,
            ICampaignService campaignService,
            IFractionService fractionService,
            IStoryProgressService storyProgressService,
            IArtifactCardsProgressService artifactCardsProgressService,
            IAdviserCardsProgressService adviserCardsProgressService,
            IOrxCardsProgressService orxCardsProgressService,
            IFractionCardsProgressService fractionCardsProgressService,
            DateEvent dateEvent = DateEvent.Empty)
            : this(fractionCode, subFractionCode, campaignCode, 
                  RandomHelper.TrueRnd.Next(999999999), 
                  gameDataManager.Settings.StartCorruptionValue,
                  GetCampaignMode(dateEvent),
                  gameDataManager,
                  artifactCardsProgressService, fractionService, adviserCardsProgressService)
        {
            // Seeded from Seed so the same seed gives the same generated acts.
            var random = new Random(Seed);
            _crownsCount = gameDataManager.Settings.CrownsCountOnStartCampaign;
            FractionCode = fractionCode;
            SubFractionCode = subFractionCode;
            _campaignMessenger = campaignMessenger;
            _campaignService = campaignService;
            _orxCardsProgressService = orxCardsProgressService;

            Artifacts = new List<string>(ListCapacity.ArtifactsCapacity);
            Ascensions = selectedAscensionCodes.ToArray();

            _passedQuestionCodes = new HashSet<string>();
            AvailableCampaignCards = CampaignHelper.GetCampaignAvailableCards(gameDataManager, fractionService, fractionCardsProgressService, fractionCode);
            RewardUsedCardCodes = new List<string>();
            RewardSelectedCardCodes = new List<string>();
            _savedRewardIds = new HashSet<Guid>();

            EncounteredNewArtifactCards = new HashSet<string>();
            EncounteredNewOrxCards = new HashSet<string>();
            EncounteredNewAdviserCards = new HashSet<string>();

            Statistic = new CampaignStatistic();
            var campaignData = gameDataManager.Campaigns[campaignCode];
            var cardPack = gameDataManager.CardPacks[campaignData.StartDeckCode];
            _persistentCards = new Dictionary<Guid, CampaignCard>(ListCapacity.CardsCapacity);
            // Start-deck cards go through AddCardOrArtifact; Acts is not built yet, so each
            // UpdateCampaignCards call there finds no active act and adds no commander cards.
            for (int i = 0, n = cardPack.CardCodes.Length; i < n; i++)
            {
                AddCardOrArtifact(gameDataManager.Cards.GetItem(cardPack.CardCodes[i]));
            }

            // A fraction's first run adds its FirstRunStartCardCodes on top of the start deck.
            if (_isFirstRunOnFraction)
            {
                FractionModel fractionModel = gameDataManager.Fractions[fractionCode];
                if (fractionModel.FirstRunStartCardCodes != null)
                {
                    foreach (string cardCode in fractionModel.FirstRunStartCardCodes)
                    {
                        AddCardOrArtifact(gameDataManager.Cards.GetItem(cardCode));
                    }
                }
            }

            Acts = CampaignHelper.GenerateActs(gameDataManager.Campaigns[CampaignCode], fractionCode,
                subFractionCode, gameDataManager, random, storyProgressService, campaignService, campaignMessenger);

            // The setter adds the first act's perks and fills the reward increments, which stay
            // null until this point.
            ActiveAct = Acts[0];
            UpdateCampaignCards();
        }

        /// <summary>
        /// Shared setup for both public paths. It assigns fields rather than properties because the
        /// property setters call the messenger, which the calling constructors assign only after
        /// this body runs.
        /// </summary>
        private Campaign(string fractionCode, string subFractionCode,
            string campaignCode, int seed, int corruptionValue, CampaignMode campaignMode,
            IGameDataManager gameDataManager, IArtifactCardsProgressService artifactCardsProgressService, IFractionService fractionService,
            IAdviserCardsProgressService adviserCardsProgressService)
        {
            CampaignCode = campaignCode;
            Seed = seed;
            FractionCode = fractionCode;
            SubFractionCode = subFractionCode;
            _gameDataManager = gameDataManager;
            _artifactCardsProgressService = artifactCardsProgressService;
            _adviserCardsProgressService = adviserCardsProgressService;

            _maxCorruptionValue = gameDataManager.Settings.MaxCorruptedValue;
            _corruptionValue = corruptionValue;
            _corruptionLevel = CorruptionHelper.GetCorruptionLevel(_corruptionValue, _maxCorruptionValue, _gameDataManager.CorruptionLevels.Count);
            // Adds the starting corruption level's perks to the mission perks.
            SetCorruptionLevelPerks(_corruptionLevel);

            _isFirstRunOnFraction = fractionService.IsFirstRun(fractionCode);

            FactionStandaloneMainBuildingCode = gameDataManager.SubFractions.GetItem(SubFractionCode).StandaloneMainBuildingCode;
            CampaignMode = campaignMode;
            Cards = new Dictionary<Guid, CampaignCard>();
        }
        #endregion

        #region Methods

        #region Logic
        public bool CanActivateNode(ActNode node)
        {
            return CanActivateNode(node, out _);
        }

        /// <summary>
        /// Checks run in a fixed order, and only the later ones fill errorMessage. Blocking
        /// conditions: the crown shop is open, the node is outside the active act, a different node
        /// is waiting on a question, or an unfinished active node is not reopened.
        /// </summary>
        private bool CanActivateNode(ActNode node, out string errorMessage)
        {
            errorMessage = string.Empty;

            if (_campaignService.CrownShop != null)
            {
                return false;
            }

            // All returns true when no node in the active act has this id.
            if (ActiveAct.Nodes.SelectMany(x => x).All(x => x.Id != node.Id))
            {
                return false;
            }

            if (LastTryNodeActivateId != null && LastTryNodeActivateId != node.Id)
            {
                return false;
            }

            if (ActiveNode != null && !ActiveNode.IsReopened)
            {
                errorMessage = "Campaign: Unable to ACTIVATE a node. Finish prev node before!";
                return false;
            }

            // Only an Inactive node can be activated; Active or Passed nodes are rejected.
            if (node.State != ActNodeState.Inactive)
            {
                errorMessage = "Campaign: Unable to ACTIVATE a node. It is already activated!";
                return false;
            }

            // A null BottomNodeIds means no prerequisite. Otherwise one bottom node must be
            // Passed, or reopened and still Active.
            if (node.BottomNodeIds != null)
            {
                bool isBottomNodeFinished = false;
                foreach (int bottomNodeId in node.BottomNodeIds)
                {
                    ActNode bottomNode = GetNodeById(bottomNodeId);
                    if (bottomNode.State == ActNodeState.Passed || (bottomNode.IsReopened && bottomNode.State == ActNodeState.Active))
                    {
                        isBottomNodeFinished = true;
                        break;
                    }
                }
                if (!isBottomNodeFinished)
                {
                    errorMessage = "Campaign: Unable to ACTIVATE a node. Finish one of bottom nodes!";
                    return false;
                }
            }

            // Only one node per stage: if any node sharing a stage with the target has left
            // Inactive, the target is blocked. Example: stage [A, B] with A passed, so B is
            // rejected.
            foreach (ActNode[] actLine in ActiveAct.Nodes)
            {
                if (actLine.Any(x => x.Id == node.Id))
                {
                    if (actLine.Any(x => x.State != ActNodeState.Inactive))
                    {
                        errorMessage = "Campaign: Unable to ACTIVATE a node. His neighbour was already activated!";
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the node really became Active; a false can mean a question must
        /// be answered first, and the same id can then be retried.
        /// </summary>
        internal bool TryActivateNode(int nodeId)
        {
            ActNode node = GetNodeById(nodeId);
            if (!CanActivateNode(node, out _))
            {
                return false;
            }

            // Set before the checks below so that CurrentQuestion picks up this node's pre
            // question and other nodes stay locked until it activates.
            LastTryNodeActivateId = nodeId;

            // CanActivateNode lets a non-null ActiveNode through only when it is reopened; it is
            // finished here before the new node starts.
            ActiveNode?.Finish();

            if (CurrentQuestion != null && !CurrentQuestion.IsPassed)
            {
                return false;
            }

            // A pre question is created at most once per node; the node keeps it, so later tries
            // reach activation once it is passed.
            if (node.PreQuestion == null && TryCreatePreQuestion(node, out IQuestion question))
            {
                node.SetPreQuestion(question);
                return false;
            }

            // On success the lock is cleared and Cards is rebuilt for the node now in play.
            if (node.TryActivate())
            {
                UpdateCampaignCards();
                LastTryNodeActivateId = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Post questions are skipped while rewards are pending, so clearing the rewards here lets
        /// the last passed node's question be built. If a post question was already pending, it is
        /// dropped instead and no new one is made.
        /// </summary>
        internal void RewardFinish()
        {
            ClearRewards();

            if (_lastPostQuestion != null)
            {
                _lastPostQuestion = null;
                return;
            }

            TryCreateLastPassedNodeQuestion();
        }
        
        public void TryAddPostQuestionDebug(QuestionModel questionModel)
        {
            _lastPostQuestion = QuestionFactory.GetQuestion(questionModel, _campaignService, _gameDataManager);
        }

        /// <summary>
        /// Gathers the deck, artifacts, passed codes and act progress for QuestionHelper; the
        /// result can be null when it has nothing to ask.
        /// </summary>
        private bool TryCreatePreQuestion(ActNode actNode, out IQuestion question)
        {
            question = null;
            if (CanCreateQuestion(actNode))
            {
                question = QuestionHelper.TryGetPreQuestion(Cards.Values.ToList(), 
                    Artifacts, _passedQuestionCodes, _isFirstRunOnFraction,
                    CampaignCode, ActiveAct.ActCode, HasFinishedNodes(),
                    MissionStagesTillNextAct(),
                    _gameDataManager, _campaignService);
            }
            return question != null;
        }

        private bool TryCreatePostQuestion(ActNode passedNode, out IQuestion question)
        {
            question = null;
            if (CanCreateQuestion(passedNode))
            {
                question = QuestionHelper.TryGetPostQuestion(Cards.Values.ToList(), Artifacts, _passedQuestionCodes, _isFirstRunOnFraction,
                    CampaignCode, ActiveAct.ActCode, passedNode, _gameDataManager, _campaignService);
            }
            return question != null;
        }

        private bool CanCreateQuestion(ActNode passedNode)
        {
            // Questions only for Mission nodes, and only when no rewards are waiting.
            return passedNode.Type == ActNodeType.Mission && Rewards.Count == 0;
        }

        private void TryCreateLastPassedNodeQuestion()
        {
            // The question is built for the passed node in the latest stage of the active act.
            if (TryGetLastPassedNode(ActiveAct, out ActNode lastPassedNode)
                && TryCreatePostQuestion(lastPassedNode, out IQuestion question))
            {
                _lastPostQuestion = question;
            }
        }

        /// <summary>
        /// ActCode is used as the index of the next act. Example with three acts: ActCode 1 moves
        /// to Acts[2], and ActCode 2 sets ActiveAct to null, which removes the act perks.
        /// </summary>
        internal void FinishActiveAct()
        {
            if (ActiveAct == null)
            {
                throw new ApplicationException("Campaign: Unable to FINISH ACT. No active act found!");
            }
            
            ActiveAct.Finish();
            int actCode = ActiveAct.ActCode;

            if (actCode < Acts.Length - 1)
            {
                ActiveAct = Acts[actCode + 1];
            }
            else
            {
                ActiveAct = null;
            }
        }

        /// <summary>
        /// Applies a node's results; the order matters because UpdateCampaignCards and question
        /// creation depend on the node being finished and on the rewards just added.
        /// </summary>
        internal void FinishActiveNode(FinishNodeParameters parameters = null)
        {
            ActNode activeNode = ActiveNode;

            if (activeNode == null)
            {
                throw new ApplicationException("Campaign: Unable to FINISH a node. Activate a node before!");
            }

            // Supplied cards replace the persistent deck, leaving out the current commander cards,
            // which UpdateCampaignCards recreates.
            if (parameters?.Cards != null)
            {
                _persistentCards = new Dictionary<Guid, CampaignCard>();
                foreach (KeyValuePair<Guid, CampaignCard> keyValuePair in parameters.Cards)
                {
                    if (!_missionNodeCommanderCards.Contains(keyValuePair.Key))
                    {
                        _persistentCards.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }
            }

            if (activeNode.Type == ActNodeType.Mission)
            {
                // Goes through the clamped setter, so this can change the level, perks, reward
                // increments and Orx card tiers.
                CorruptionValue += parameters?.CorruptionIncrement ?? 0;
                // A mission without its own CrownsReward pays the default from settings.
                CrownsCount += activeNode.Mission.CrownsReward ?? _gameDataManager.Settings.CrownsRewardForMission;
                _nextOneMissionPerks.Clear();
                NextOneMissionWeather = null;

                string[] rewardCodeArray = parameters?.Rewards.ToArray();
                if (rewardCodeArray != null)
                {
                    Rewards.AddRange(RewardFactory.CreateRewards(rewardCodeArray, _gameDataManager, _campaignService));
                }

                // Adds that many default Orx card rewards; for example, 2 gives two rewards built
                // from the same default code.
                int orxCardCount = parameters?.OrxCardRewardCountIncrement ?? 0;
                if (orxCardCount > 0)
                {
                    string[] missionOrxRewardCodes = new string[orxCardCount];
                    for (int i = 0; i < orxCardCount; i++)
                    {
                        missionOrxRewardCodes[i] = _gameDataManager.Settings.DefaultOrxCardRewardCode;
                    }

                    Rewards.AddRange(RewardFactory.CreateRewards(missionOrxRewardCodes, _gameDataManager, _campaignService));
                }
                
                // A mission experience of 0 means the default from settings.
                _earnedExperience += activeNode.Mission.Experience == 0 ? _gameDataManager.Settings.DefaultMissionExperience : activeNode.Mission.Experience;


                MissionStatistic missionStatistic = parameters?.Statistic;
                if (missionStatistic != null)
                {
                    Statistic.UpdateWithMissionStatistic(missionStatistic);
                }
            }

            activeNode.Finish();
            UpdateCampaignCards();

            // Rewards added above make CanCreateQuestion fail, which leaves the post question to
            // RewardFinish.
            if (TryCreatePostQuestion(activeNode, out IQuestion question))
            {
                _lastPostQuestion = question;
            }

            TryFinishDemo(activeNode.Id);
        }

        private static void UpgradeInner(CampaignCard card)
        {
            card.Upgrade();
        }

        /// <summary>
        /// The run can be won once any node in the last stage of the last act is Passed.
        /// </summary>
        public bool CanWin()
        {
            int lastActCode = Acts.Length - 1;

            ActNode[] actNodes = Acts[lastActCode].Nodes.Last();
            bool isFinishedNodeFound = false;
            foreach (var actNode in actNodes)
            {
                if (actNode.State == ActNodeState.Passed)
                {
                    isFinishedNodeFound = true;
                    break;
                }
            }
            return isFinishedNodeFound;
        }

        public bool IsFirstActPassed()
        {
            const int firstActCode = 0;
            ActNode[] actNodes = Acts[firstActCode].Nodes.Last();
            return actNodes.Any(node => node.State == ActNodeState.Passed);
        }

        internal void AddReward(string rewardCode)
        {
            Rewards.Add(new Reward(rewardCode, null, null, _campaignService, _gameDataManager));
        }

        private void ClearRewards()
        {
            Rewards.Clear();
        }

        #endregion

        #region Question

        /// <summary>
        /// While rewards are pending, the post question is kept even after it is passed;
        /// RewardFinish clears it later.
        /// </summary>
        internal void QuestionPassed(string code)
        {
            _passedQuestionCodes.Add(code);

            if (Rewards.Count == 0)
            {
                _lastPostQuestion = null;
            }
        }
        #endregion

        #region To Save Model

        /// <summary>
        /// Writes out only the persistent deck, so commander cards are left out; Rewards is written
        /// only when there are some. UniqueArtifactCardCodes is not written because loading
        /// rebuilds it from Artifacts.
        /// </summary>
        internal CampaignSaveModelv10 ToSaveModel()
        {
            CampaignSaveModelv10 saveModel = new CampaignSaveModelv10
            {
                CampaignCode = CampaignCode,
                FractionCode = FractionCode,
                SubFractionCode = SubFractionCode,
                Seed = Seed,
                CrownsCount = _crownsCount,
                CorruptionValue = _corruptionValue,
                NextOneMissionPerks = _nextOneMissionPerks,
                NextOneMissionWeather = NextOneMissionWeather,

                AvailableCampaignCards = AvailableCampaignCards.ToList(),
                Statistic = new CampaignStatisticSaveModel(Statistic),
                EncounteredNewArtifactCards = EncounteredNewArtifactCards,
                EncounteredNewAdviserCards = EncounteredNewAdviserCards,
                EncounteredNewOrxCards = EncounteredNewOrxCards,
                SavedRewardIds = _savedRewardIds,
                RewardUsedCardCodes = RewardUsedCardCodes,
                RewardSelectedCardCodes = RewardSelectedCardCodes,

                CampaignMode = CampaignMode
            };

            saveModel.Acts = new ActSaveModelv6[Acts.Length];
            for (int i = 0; i < Acts.Length; i++)
            {
                saveModel.Acts[i] = new ActSaveModelv6(Acts[i]);
            }

            saveModel.Artifacts = Artifacts.ToArray();

            saveModel.Ascensions = Ascensions;

            var cardCount = _persistentCards.Count;
            saveModel.Cards = new CardSaveModel[cardCount];
            var cardIndex = 0;
            foreach (KeyValuePair<Guid, CampaignCard> keyValuePair in _persistentCards)
            {
                saveModel.Cards[cardIndex] = new CardSaveModel(keyValuePair.Value);
                cardIndex++;
            }
            
            if (Rewards.Count > 0)
            {
                saveModel.Rewards = new RewardSaveModel[Rewards.Count];
                for (int i = 0; i < Rewards.Count; i++)
                {
                    saveModel.Rewards[i] = new RewardSaveModel(Rewards[i]);
                }
            }

            if (_lastPostQuestion != null)
            {
                var questionSaveModel = new QuestionSaveModel(_lastPostQuestion);
                saveModel.PostQuestionSaveModel = questionSaveModel;
            }
            saveModel.PassedQuestionCodes = _passedQuestionCodes;
            saveModel.LastTryNodeActivateId = LastTryNodeActivateId;

            saveModel.EarnedExperience = _earnedExperience;

            return saveModel;
        }
        #endregion

        private ActNode GetNodeById(int nodeId)
        {
            // Searches every act; First throws when no node has the id.
            return Acts.SelectMany(x => x.Nodes).SelectMany(x => x).First(x => x.Id == nodeId);
        }

        /// <summary>
        /// The code is added to RewardSelectedCardCodes even when the card is not added. Example:
        /// max 100, value 80, price 30 gives headroom 20 &lt; 30, so nothing is added.
        /// </summary>
        internal void AddCard(string cardCode, int? corruptionPrice = null)
        {
            CardModel cardModel = _gameDataManager.Cards.GetItem(cardCode);
            if (CanAddCardOrArtifact(cardModel))
            {
                if (corruptionPrice == null || CanPay(corruptionPrice.Value))
                {
                    if (corruptionPrice != null)
                    {
                        PayCorruption(corruptionPrice.Value);
                    }
                    AddCardOrArtifact(cardModel);
                }
            }

            RewardSelectedCardCodes.Add(cardCode);
        }

        private bool CanAddCardOrArtifact(CardModel cardModel)
        {
            // Only a second copy of an owned artifact is refused; ordinary cards can repeat.
            if (cardModel.CardType == CardType.Artifact && Artifacts.Contains(cardModel.ArtifactCode))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Paying raises corruption, within the setter's clamp.
        /// </summary>
        public void PayCorruption(int price)
        {
            CorruptionValue += price;
        }

        public void SpendCrowns(int crownsToSpend)
        {
            // Zero or negative amounts are logged and ignored; overspending is floored at 0 by the
            // setter.
            if (crownsToSpend <= 0)
            {
                UnityConsole.LogError($"Attempt to spend negative amount of crowns: {crownsToSpend}!");
                return;
            }
            CrownsCount -= crownsToSpend;
        }
        public void AddCrowns(int crownCount)
        {
            CrownsCount += crownCount;
        }
        
        private void AddCardOrArtifact(CardModel cardModel)
        {
            // Artifacts are kept by artifact code and leave the available pool. Other cards become
            // new deck entries, and Cards is rebuilt after each one.
            if (cardModel.CardType == CardType.Artifact)
            {
                Artifacts.Add(cardModel.ArtifactCode);
                UniqueArtifactCardCodes.Add(cardModel.Code);
                AvailableCampaignCards.Remove(cardModel.Code);
                _campaignMessenger.ArtifactAdded(cardModel.ArtifactCode);
                if (_artifactCardsProgressService.UnsealCard(cardModel))
                {
                    EncounteredNewArtifactCards.Add(cardModel.Code);
                }
            }
            else
            {
                CampaignCard card = new CampaignCard(cardModel.Code, _gameDataManager);
                _persistentCards.Add(card.Id, card);
                UpdateCampaignCards();
                _campaignMessenger.CardAdded();

                // Every non-artifact card is offered to the Orx unseal service, and Advisers also
                // to the adviser one; a first unseal marks the card as newly encountered.
                TryUnsealOrxCardOnEncounter(cardModel);

                if (cardModel.CardType == CardType.Adviser && _adviserCardsProgressService.UnsealCard(cardModel))
                {
                    EncounteredNewAdviserCards.Add(cardModel.Code);
                }
            }
        }

        private void TryUnsealOrxCardOnEncounter(CardModel cardModel)
        {
            if (_orxCardsProgressService.UnsealCard(cardModel))
            {
                EncounteredNewOrxCards.Add(cardModel.Code);
            }
        }

        public bool CanPay(int price)
        {
            // Headroom is max minus current: max 100 and value 70 leave 30, so a price of 30
            // passes and 31 fails.
            int curCorruptionValue = _maxCorruptionValue - _corruptionValue;
            return curCorruptionValue >= price;
        }

        public void DuplicateCard(Guid campaignCardId)
        {
            // The source must be in the persistent deck; the copy is stored under its own Id.
            CampaignCard card = _persistentCards[campaignCardId];
            var newCard = new CampaignCard(card);
            _persistentCards.Add(newCard.Id, newCard);
            UpdateCampaignCards();
            _campaignMessenger.CardAdded();
        }
        
        public void DeleteCard(Guid campaignCardId)
        {
            // A missing id is a no-op for the dictionary, but CardRemoved is still sent.
            _persistentCards.Remove(campaignCardId);
            UpdateCampaignCards();
            _campaignMessenger.CardRemoved();
        }

        public void DeleteCard(string cardCode)
        {
            CardModel cardModel = _gameDataManager.Cards.GetItem(cardCode);
            // Only artifact cards are handled; any other type throws NotSupportedException.
            switch (cardModel.CardType)
            {
                case CardType.Artifact:
                    string artifactCode = cardModel.ArtifactCode;
                    if (Artifacts.Contains(artifactCode))
                    {
                        Artifacts.Remove(artifactCode);
                        _campaignMessenger.ArtifactRemoved(artifactCode);
                    }
                    break;
                default:
                    throw new NotSupportedException();
            }
        }
        
        public void UpgradeCard(Guid campaignCardId)
        {
            // Looks up Cards, which also holds the commander cards, and the indexer throws for an
            // unknown id.
            CampaignCard card = Cards[campaignCardId];
            UpgradeInner(card);
        }
        
        public void EnchantCard(Guid campaignCardId, EnchantCode enchantCode)
        {
            CampaignCard card = Cards[campaignCardId];
            card.Enchant(enchantCode);
        }

        #region Helpers
        public bool HasFinishedNodes()
        {
            // Only the first act is checked.
            return Acts[0].Nodes.SelectMany(x => x).Any(x => x.State == ActNodeState.Passed);
        } 

        public List<string> GetAllNodeOrxCards(ActNode actNode)
        {
            // Commander deck codes plus every Orx card in the persistent deck; duplicate codes are
            // kept.
            List<string> cardCodes = GetNodeCommanderCards(actNode);

            foreach (CampaignCard card in _persistentCards.Values)
            {
                if (card.CardData.IsOrxCard)
                {
                    cardCodes.Add(card.Code);
                }
            }

            return cardCodes;
        }
        #endregion

        internal void AddRewardUsedCards(IEnumerable<IReward> rewards)
        {
            foreach (IReward reward in rewards)
            {
                // Only reward types that need their options saved are counted, and each reward id
                // only once.
                if (reward.RewardTypeCode.CardsToSelectSaveRequired() && _savedRewardIds.Add(reward.Id))
                {
                    RewardUsedCardCodes.AddRange(reward.CardsToSelect.Select(x => x.CardCode));
                }
            }
        }
        
        internal void AddPerkToNextMission(string perkCode)
        {
            _nextOneMissionPerks.Add(perkCode);
        }

        internal void SetWeatherToNextMission(string weatherCode)
        {
            NextOneMissionWeather = weatherCode;
        }

        private void TryFinishDemo(int finishedNodeId)
        {
            if (!_gameDataManager.Settings.IsDemo)
            {
                return;
            }

            // Nodes of the active act that list the finished node as a prerequisite; with none,
            // All is true and the demo also ends.
            var dependableNodes = ActiveAct.Nodes.SelectMany(x => x)
                .Where(x => x.BottomNodeIds != null && x.BottomNodeIds.Contains(finishedNodeId));

            if (dependableNodes.All(x => !x.EnabledInDemo))
            {
                IsDemoFinished = true;
            }
        }
        
        /// <summary>
        /// Removes every occurrence of the old level's perks, then adds the new level's.
        /// </summary>
        private void UpdateMissionPerksOnCorruptionLevelChanged(int newValue, int oldValue)
        {
            string[] oldPerks = _gameDataManager.CorruptionLevels[oldValue].PerkCodes;
            if (!oldPerks.IsNullOrEmpty())
            {
                _missionPerks.RemoveAll(x => oldPerks.Contains(x));
            }
            SetCorruptionLevelPerks(newValue);
        }

        private void SetCorruptionLevelPerks(int newValue)
        {
            string[] newPerks = _gameDataManager.CorruptionLevels[newValue].PerkCodes;
            if (!newPerks.IsNullOrEmpty())
            {
                _missionPerks.AddRange(newPerks);
            }
        }

        private void UpdateRewardIncrements()
        {
            // Each map merges the corruption level's weights with the active act's; a null act
            // passes null.
            _rewardTiersIncrement = RandomHelper.CombineWeights(_gameDataManager.CorruptionLevels[_corruptionLevel].RewardTiersIncrement,
                ActiveAct?.RewardTiersIncrement);

            _rewardRareTypesIncrement = RandomHelper.CombineWeights(_gameDataManager.CorruptionLevels[_corruptionLevel].RewardRareTypesIncrement,
                ActiveAct?.RewardRareTypesIncrement);

            _rewardCardSuperTypesIncrement = RandomHelper.CombineWeights(_gameDataManager.CorruptionLevels[_corruptionLevel].RewardCardSuperTypesIncrement,
                ActiveAct?.RewardCardSuperTypesIncrement);

            _rewardOrxRareTypesIncrement = RandomHelper.CombineWeights(_gameDataManager.CorruptionLevels[_corruptionLevel].RewardOrxRareTypesIncrement,
                ActiveAct?.RewardOrxRareTypesIncrement);
        }

        private void ModifyOrxCardTiers(int corruptionLevel)
        {
            foreach (KeyValuePair<Guid, CampaignCard> pair in Cards)
            {
                if (pair.Value.CardData.IsOrxCard)
                {
                    // Tier is level plus one, so level 0 gives tier 1; this also covers commander
                    // cards present in Cards.
                    pair.Value.SetTier(corruptionLevel + 1);
                }
            }
        }

        private static CampaignMode GetCampaignMode(DateEvent dateEvent)
        {
            CampaignMode campaignMode = CampaignMode.Default;
            // Any other date event leaves the Default mode.
            switch (dateEvent)
            {
                case DateEvent.Halloween: campaignMode = CampaignMode.Halloween; break;
                case DateEvent.NewYear: campaignMode = CampaignMode.NewYear; break;
            }

            return campaignMode;
        }

        private int MissionStagesTillNextAct()
        {
            // Counts stages whose nodes are all Inactive missions. Example: five stages, two
            // touched and one containing a non-mission node gives 2.
            return ActiveAct.Nodes
                .Count(x => x.All(y => y.Type == ActNodeType.Mission && y.State == ActNodeState.Inactive));
        }

        private static bool TryGetLastPassedNode(Act act, out ActNode lastPassedNode)
        {
            lastPassedNode = null;
            // Walks stages from the last back to the first and returns the first Passed node it
            // finds.
            for (int i = act.Nodes.Length - 1; i >= 0; i--)
            {
                foreach (ActNode actNode in act.Nodes[i])
                {
                    if (actNode.State == ActNodeState.Passed)
                    {
                        lastPassedNode = actNode;
                        return true;
                    }
                }
            }

            return false;
        }

        private List<string> GetNodeCommanderCards(ActNode actNode)
        {
            List<string> commanderCards = new List<string>();
            // A node without a mission or commander code gives an empty list.
            string orxCommanderCode = actNode?.Mission?.OrxCommanderCode;
            if (!string.IsNullOrEmpty(orxCommanderCode))
            {
                OrxCommanderModel commanderData = _gameDataManager.OrxCommanders.GetItem(orxCommanderCode);
                foreach (string cardCode in commanderData.OrxDeckCards)
                {
                    commanderCards.Add(cardCode);
                }
            }

            return commanderCards;
        }

        private void UpdateCampaignCards()
        {
            // Commander cards are new instances on every rebuild, tiered at the current corruption
            // level plus one.
            _missionNodeCommanderCards.Clear();
            Cards.Clear();
            foreach (KeyValuePair<Guid,CampaignCard> persistentCard in _persistentCards)
            {
                Cards.Add(persistentCard.Key, persistentCard.Value);
            }

            if (HasDeterminedActNodeWithMission(out ActNode actNode))
            {
                List<string> commanderCards = GetNodeCommanderCards(actNode);
                foreach (string cardCode in commanderCards)
                {
                    CampaignCard card = new CampaignCard(cardCode, _gameDataManager);
                    card.SetTier(_corruptionLevel + 1);
                    TryUnsealOrxCardOnEncounter(card.CardData as CardModel);
                    _missionNodeCommanderCards.Add(card.Id);
                    Cards.Add(card.Id, card);
                }
            }
        }

        private bool HasDeterminedActNodeWithMission(out ActNode actNode)
        {
            actNode = null;

            if (ActiveAct == null)
            {
                return false;
            }
            
            // With no active node, the commander shown is that of the first node CanActivateNode
            // would accept; otherwise it is the active mission node or its successor in the next
            // stage.
            if (ActiveNode == null)
            {
                actNode = ActiveAct?.Nodes
                    ?.SelectMany(x => x)?
                    .FirstOrDefault(CanActivateNode);
            }
            else
            {
                actNode = ActiveNode.Mission != null ? ActiveNode : GetFollowingNodeInNextStage(ActiveNode);
            }

            return actNode?.Mission != null;
        }

        /// <summary>
        /// The successor is in the same column of the next stage, or the only node when that stage
        /// has one. Example: the active node is at index 2 and the next stage has 3 nodes, which
        /// gives nextStage[2].
        /// </summary>
        private ActNode GetFollowingNodeInNextStage(ActNode activeNode)
        {
            for (int i = 0; i < ActiveAct.Nodes.Length; i++)
            {
                ActNode[] curStage = ActiveAct.Nodes[i];
                for (int j = 0; j < curStage.Length; j++)
                {
                    if (curStage[j] == activeNode)
                        {
                        ActNode[] nextStage = ActiveAct.Nodes[i + 1];
                        if (nextStage.Length <= 1)
                        {
                            return nextStage[0];
                        }
                        
                        return nextStage[j];
                    }
                }
            }
            return null;
        }

        #endregion
    }
}
