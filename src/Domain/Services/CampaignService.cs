/*
 * Owns the one in-progress campaign run and keeps it persisted. The constructor restores the run
 * and any crown shop from local storage, and throws away the saved run if loading throws.
 * StartCampaign creates a fresh run. Nearly every public operation forwards to the Campaign object
 * and then writes it back through Save, so storage follows each change. Activating a node builds
 * the per-node helpers (upgrade, enchant, reward, unlockable shop), which later call back into
 * this service. A crown shop is opened at campaign start (except on a fraction's first run) and
 * after each finished act, and node activation is refused until it is closed.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.SaveData.Models;
using Orx.Core.SaveData.Models.ContentVersion10;
using Orx.Core.Utils;
using CampaignMessenger = Orx.Core.Domain.Messengers.CampaignMessenger;
using Debug = UnityEngine.Debug;

namespace Orx.Core.Domain.Services
{
    public class CampaignService : ICampaignService
    {
        private readonly ILocalStorage _localStorage;
        private readonly IGameDataManager _gameDataManager;
        private readonly CampaignMessenger _campaignMessenger;
        private readonly FractionService _fractionService;
        private readonly IStoryProgressService _storyProgressService;
        private readonly IArtifactCardsProgressService _artifactCardsProgressService;
        private readonly IAdviserCardsProgressService _adviserCardsProgressService;
        private readonly IOrxCardsProgressService _orxCardsProgressService;
        private readonly IFractionCardsProgressService _fractionCardsProgressService;
        private readonly DateEvent _dateEvent;
        /// <summary>
        /// Null when no run is in progress; set by loading or StartCampaign and cleared by
        /// FinishCampaign.
        /// </summary>
        public Campaign Campaign { get; private set; }
        /// <summary>
        /// Set by ActivateNodeServices, and non-null only while the active node is an Upgrade node.
        /// </summary>
        public UpgradeNode UpgradeNode { get; private set; }
        /// <summary>
        /// Set by ActivateNodeServices, and non-null only while the active node is an Enchant node.
        /// </summary>
        public EnchantNode EnchantNode { get; private set; }
        /// <summary>
        /// Holds the value last returned by FinishActiveNode, so it stays readable after the node
        /// is gone.
        /// </summary>
        public FinishNodeResult LastNodeResult { get; private set; }
        /// <summary>
        /// Null while no shop is open; while it is set, TryActivateNode returns false.
        /// </summary>
        private CrownShop _crownShop;
        public CrownShop CrownShop => _crownShop;

        public CampaignService(ILocalStorage localStorage, IGameDataManager gameDataManager, CampaignMessenger campaignMessenger, FractionService fractionService, IStoryProgressService storyProgressService, IArtifactCardsProgressService artifactCardsProgressService, IOrxCardsProgressService orxCardsProgressService, IFractionCardsProgressService fractionCardsProgressService, DateEvent dateEvent, IAdviserCardsProgressService adviserCardsProgressService)
        {
            _localStorage = localStorage;
            _gameDataManager = gameDataManager;
            _campaignMessenger = campaignMessenger;
            _fractionService = fractionService;
            _storyProgressService = storyProgressService;
            _artifactCardsProgressService = artifactCardsProgressService;
            _adviserCardsProgressService = adviserCardsProgressService;
            _orxCardsProgressService = orxCardsProgressService;
            _fractionCardsProgressService = fractionCardsProgressService;
            _dateEvent = dateEvent;

            // Any exception during loading wipes the saved campaign, so the next launch starts
            // without a run; the crown shop save is left as it is.
            try
            {
                var campaignSaveModel = _localStorage.Load<CampaignSaveModelv10>(SaveModelCode.CampaignSaveModel);
                if (campaignSaveModel != null)
                {
                    Campaign = new Campaign(campaignSaveModel,
                        _gameDataManager,
                        _campaignMessenger,
                        this,
                        storyProgressService,
                        fractionService,
                        artifactCardsProgressService,
                        orxCardsProgressService,
                        adviserCardsProgressService);
                    // A run saved while a node was active needs its node helpers rebuilt here;
                    // otherwise UpgradeNode, EnchantNode and the static node services would stay
                    // unset after a restart.
                    if (Campaign.ActiveNode != null)
                        ActivateNodeServices();

                    // A crown shop save is only restored when a campaign was loaded; without a
                    // campaign it is ignored.
                    var crownShopSaveModel = _localStorage.Load<CrownShopSaveModel>(SaveModelCode.CrownShopSaveModel);
                    if (crownShopSaveModel != null)
                    {
                        // HasCrowns is passed in so the shop checks affordability against the live
                        // crown count.
                        _crownShop = new CrownShop(_gameDataManager, crownShopSaveModel, HasCrowns);
                    }
                }
            }
            catch (CodeNotFoundException e)
            {
                UnityConsole.LogError($"Unable to load campaign! CodeNotFoundException: {e.Message} {e.StackTrace}");
                _localStorage.Clear(SaveModelCode.CampaignSaveModel);
            }
            catch (KeyNotFoundException e)
            {
                UnityConsole.LogError($"Unable to load campaign! KeyNotFoundException: {e.Message} {e.StackTrace}");
                _localStorage.Clear(SaveModelCode.CampaignSaveModel);
            }
            catch (Exception e)
            {
                UnityConsole.LogError($"Unable to load campaign! Exception: {e.Message} {e.StackTrace}");
                _localStorage.Clear(SaveModelCode.CampaignSaveModel);
            }
        }

        /// <summary>
        /// Affordability check handed to CrownShop: 5 crowns against a price of 5 passes, against a
        /// price of 6 it fails. It reads Campaign at call time.
        /// </summary>
        bool HasCrowns(int price) => Campaign.CrownsCount >= price;

        /// <summary>
        /// withForce skips both the running-campaign check and the locked-fraction check, and
        /// replaces any existing run.
        /// </summary>
        public void StartCampaign(string campaignCode, string fractionCode, string subFractionCode, List<string> selectedAscensionCodes, bool withForce = false)
        {
            if (Campaign != null && !withForce)
                throw new ApplicationException("CampaignService: Unable to start new campaign. Finish a prev one to continue!");

            if (!_fractionService.CanPlayFraction(fractionCode) && !withForce)
                throw new ApplicationException($"CampaignService: Unable to start new campaign with current fraction ({fractionCode}). Fraction is locked!");

            Campaign = new Campaign(campaignCode,
                fractionCode,
                subFractionCode,
                selectedAscensionCodes,
                _gameDataManager,
                _campaignMessenger,
                this,
                _fractionService,
                _storyProgressService,
                _artifactCardsProgressService,
                _adviserCardsProgressService,
                _orxCardsProgressService,
                _fractionCardsProgressService,
                _dateEvent);
            // The new run is persisted before any crown shop is created for it.
            Save(Campaign);

            // On a fraction's first run no crown shop is opened for the opening act.
            if (!_fractionService.IsFirstRun(fractionCode))
            {
                _crownShop = new CrownShop(_gameDataManager, Campaign.ActiveAct.ActCode, this, HasCrowns);
                Save(_crownShop);
            }

            Debug.LogWarning($"Campaign - CTOR: {campaignCode} with seed {Campaign.Seed}");
        }

        /// <summary>
        /// Returns false without touching the campaign while a crown shop is open, or when there is
        /// neither an id nor a remembered LastTryNodeActivateId. A null nodeId retries the
        /// remembered id. After an activation attempt the campaign is saved whether it succeeded or
        /// not.
        /// </summary>
        public bool TryActivateNode(int? nodeId)
        {
            if (Campaign == null)
                throw new ApplicationException("CampaignService: Unable to activate a node. Start campaign before!");

            if (CrownShop != null)
                return false;

            if (!nodeId.HasValue && !Campaign.LastTryNodeActivateId.HasValue)
                return false;

            var result = Campaign.TryActivateNode(nodeId ?? Campaign.LastTryNodeActivateId.Value);

            if (Campaign.ActiveNode != null)
                ActivateNodeServices();

            Save(Campaign);
            return result;
        }

        public void FinishActiveAct()
        {
            // Read before finishing the act, because ActiveAct can change or become null
            // afterwards.
            var factionToUnlock = Campaign.ActiveAct.FactionToUnlock;
            Campaign.FinishActiveAct();

            if (!string.IsNullOrEmpty(factionToUnlock))
            {
                _fractionService.TryUnlockFaction(factionToUnlock);
            }

            // A new crown shop is opened only when another act follows; after the last act none is
            // created.
            if (Campaign.ActiveAct != null)
            {
                _crownShop = new CrownShop(_gameDataManager, Campaign.ActiveAct.ActCode, this, HasCrowns);
                Save(_crownShop);
            }

            Save(Campaign);
        }

        public FinishNodeResult FinishActiveNode(FinishNodeParameters parameters = null)
        {
            // Captured before finishing, so the result holds corruption from before this node.
            // Example: corruption 3 with CorruptionIncrement 2 gives FinishNodeResult(3, 2); with
            // no parameters the increment is 0.
            var corruptionValue = Campaign.CorruptionValue;
            Campaign.FinishActiveNode(parameters);
            // Drops the static node services set up by ActivateNodeServices, so they do not carry
            // over to the next node.
            UnlockableShopService.Instance = null;
            RewardNodeService.Instance = null;
            UnlockableShopService.Instance = null;
            Save(Campaign);
            return LastNodeResult = new FinishNodeResult(corruptionValue, parameters?.CorruptionIncrement ?? 0);
        }

        public void QuestionPassed(string code)
        {
            Campaign.QuestionPassed(code);
            Save(Campaign);
        }

        /// <summary>
        /// Ends the run at once; FinishCampaign still reports a win if CanWin or IsDemoFinished
        /// holds.
        /// </summary>
        public CampaignResult AbandonRun()
        {
            return FinishCampaign();
        }

        public void RewardFinish()
        {
            Campaign.RewardFinish();
            Save(Campaign);
        }

        public void AddCard(string cardCode)
        {
            Campaign.AddCard(cardCode, null);
            Save(Campaign);
        }

        public void DuplicateCard(Guid campaignCardId)
        {
            Campaign.DuplicateCard(campaignCardId);
            Save(Campaign);
        }

        public void DeleteCard(Guid campaignCardId)
        {
            Campaign.DeleteCard(campaignCardId);
            Save(Campaign);
        }

        public void UpgradeCard(Guid campaignCardId)
        {
            Campaign.UpgradeCard(campaignCardId);
            Save(Campaign);
        }

        public void EnchantCard(Guid campaignCardId, EnchantCode enchantCode)
        {
            Campaign.EnchantCard(campaignCardId, enchantCode);
            Save(Campaign);
        }

        public void PayCorruption(int price)
        {
            Campaign.PayCorruption(price);
            Save(Campaign);
        }

        public void RemoveCardFromDeckByCrownShop(Guid campaignCardId)
        {
            // Spends the configured crown cost, then removes the card through DeleteCard, which
            // saves the campaign.
            Campaign.SpendCrowns(GameDataManager.Instance.Settings.RemoveCardFromDeckCrownsCost);
            DeleteCard(campaignCardId);
        }

        public void AddCrown(int crownCount)
        {
            Campaign.AddCrowns(crownCount);
            Save(Campaign);
        }

        public bool TryBuyCardFromCrownShop(CrownShopCardToOffer offer)
        {
            // Crowns are spent only after the shop accepts the offer. The card is added last, and
            // AddCard saves the campaign.
            if (_crownShop.TryBuyCard(offer))
            {
                Campaign.SpendCrowns(offer.CrownPrice);
                Save(_crownShop);
                AddCard(offer.CardModel.Code);
                return true;
            }
            else
                return false;
        }

        public void ChangeCorruptionByCrownShop(int corruptionValue)
        {
            // Charges the default crown cost unless the shop marks the change as free.
            // PayCorruption then applies the change and saves the campaign, and the shop is
            // notified and saved.
            if (!_crownShop.ChangeCorruptionIsFree)
            {
                Campaign.SpendCrowns(GameDataManager.Instance.Settings.DefaultChangeCorruptionCrownsCost);
            }

            PayCorruption(corruptionValue);
            _crownShop.CorruptionChanged();

            Save(_crownShop);
        }

        /// <summary>
        /// Removes the shop from memory and storage, which lets TryActivateNode proceed again.
        /// </summary>
        public void CrownShopClosedByUser()
        {
            _crownShop = null;
            _localStorage.Clear(SaveModelCode.CrownShopSaveModel);
        }

        /// <summary>
        /// Adds a card together with a corruption price, where AddCard passes null.
        /// </summary>
        internal void AddCardForCorruption(string cardCode, int price)
        {
            Campaign.AddCard(cardCode, price);
            Save(Campaign);
        }

        /// <summary>
        /// Unlike the other mutators this does not save; the change is stored with the next Save.
        /// </summary>
        public void AddReward(string rewardCode) => Campaign.AddReward(rewardCode);

        /// <summary>
        /// Every value for the result is read before Campaign is set to null. Experience is read
        /// before and after UpdateFractionsOnCampaignFinished, so the result carries both counts
        /// (for example 40 and 55).
        /// </summary>
        private CampaignResult FinishCampaign()
        {
            var fraction = Campaign.FractionCode;
            var isWin = Campaign.CanWin() || Campaign.IsDemoFinished;
            // A boss code is reported only for a win.
            var bossCode = isWin ? Campaign.ActiveAct.BossCode : null;
            var fractionExpirience = Campaign.CampaignExperience;
            var prevFractionExperienceCount = _fractionService.GetFractionExperienceCount(fraction);
            var unsealedFractionCards = _fractionService.UpdateFractionsOnCampaignFinished(fraction, fractionExpirience);
            var unsealedCards = GetCampaignUnsealedCards(unsealedFractionCards);
            var currentFractionExperienceCount = _fractionService.GetFractionExperienceCount(fraction);
            var result = new CampaignResult(isWin, currentFractionExperienceCount, fraction, prevFractionExperienceCount, bossCode, Campaign.Statistic, unsealedCards);

            // Read now because Campaign is cleared next; the faction is unlocked only on a win.
            var unlockedFraction = Campaign.ActiveAct.FactionToUnlock;
            Campaign = null;
            _localStorage.Clear(SaveModelCode.CampaignSaveModel);
            // An open crown shop belongs to this run; the next run must not open it.
            CrownShopClosedByUser();
            if (isWin && !string.IsNullOrEmpty(unlockedFraction))
            {
                _fractionService.TryUnlockFaction(unlockedFraction);
            }

            // Listeners are told the run ended only after storage and the shop are cleared.
            _campaignMessenger.CampaignFinished();
            return result;
        }

        /// <summary>
        /// Merges cards unsealed by fraction progress with the new artifact, adviser and orx cards
        /// met during the run. The set drops duplicates, and a null fraction set adds nothing.
        /// </summary>
        private HashSet<string> GetCampaignUnsealedCards(HashSet<string> unsealedFractionCards)
        {
            var unsealedCards = new HashSet<string>();
            if (unsealedFractionCards != null)
                unsealedCards.UnionWith(unsealedFractionCards);
            unsealedCards.UnionWith(Campaign.EncounteredNewArtifactCards);
            unsealedCards.UnionWith(Campaign.EncounteredNewAdviserCards);
            unsealedCards.UnionWith(Campaign.EncounteredNewOrxCards);
            return unsealedCards;
        }

        public void Save(Campaign campaign)
        {
            // Registers the cards used by rewards on the campaign before building the save model.
            AddRewardUsedCards(campaign.Rewards);
            CampaignSaveModelv10 saveModel = campaign.ToSaveModel();
            _localStorage.Save(SaveModelCode.CampaignSaveModel, saveModel);
        }

        private void Save(CrownShop crownShop)
        {
            _localStorage.Save(SaveModelCode.CrownShopSaveModel, crownShop.GetSaveModel());
        }

        public void AddPerkToNextMission(string perkCode)
        {
            Campaign.AddPerkToNextMission(perkCode);
            Save(Campaign);
        }

        public void SetWeatherToNextMission(string weatherCode)
        {
            Campaign.SetWeatherToNextMission(weatherCode);
            Save(Campaign);
        }

        /// <summary>
        /// Each call replaces both UpgradeNode and EnchantNode, leaving null in the one that does
        /// not match the node type. Reward and UnlockableShop nodes get a fresh static instance;
        /// other node types leave those statics as they are.
        /// </summary>
        private void ActivateNodeServices()
        {
            UpgradeNode = Campaign.ActiveNode.Type == ActNodeType.Upgrade ? new UpgradeNode(_gameDataManager, this) : null;
            EnchantNode = Campaign.ActiveNode.Type == ActNodeType.Enchant ? new EnchantNode(_gameDataManager, this) : null;
            switch (Campaign.ActiveNode.Type)
            {
                case ActNodeType.Reward:
                    RewardNodeService.Instance = new RewardNodeService(_gameDataManager, _localStorage, this);
                    break;
                case ActNodeType.UnlockableShop:
                    // The shop hands back the rewards it generated, and their cards are registered
                    // on the campaign right away.
                    UnlockableShopService.Instance = new UnlockableShopService(_gameDataManager, _localStorage, this, out IEnumerable<Reward> rewards);
                    AddRewardUsedCards(rewards);
                    break;
            }
        }

        private void AddRewardUsedCards(IEnumerable<IReward> rewards)
        {
            // A null reward list is ignored.
            if (rewards is null) return;
            Campaign.AddRewardUsedCards(rewards);
        }

        /// <summary>
        /// Returns null and keeps the run going when neither a win nor a finished demo applies.
        /// </summary>
        public CampaignResult TryFinishCampaign()
        {
            if (Campaign.CanWin() || Campaign.IsDemoFinished)
            {
                return FinishCampaign();
            }

            return null;
        }
    }
}
