/*
 * Runs a quest giver's chain of quests. Quests are created one at a time through QuestFactory, and
 * each quest's state and count events feed UpdateState. UpdateState derives a keeper state, raises
 * events and tells the mission messenger when rewards are ready. Each completion can also grant
 * the next area-effect perk in place of the previous one. The next quest starts until the number
 * of created quests reaches the difficulty step count.
 */
namespace Orx.Core.Domain.Blocks
{
    using System.Linq;
    using Orx.Core.Domain.Enums;
    using Orx.Core.Domain.Environments;
    using Orx.Core.Domain.Interfaces;
    using Orx.Core.Domain.Messengers;
    using Orx.Core.Domain.Observers;
    using Orx.Core.Domain.Quests;
    using Orx.Core.Domain.Services;
    using Orx.Core.Domain.EventArguments;
    using Orx.Core.GameData;
    using System;
    using System.Collections.Generic;

    public class QuestBlock : BaseEntity, IQuestLine
    {
        private readonly IPlayerDeckService _playerDeckService;
        private readonly IMissionDataManager _missionDataManager;
        private readonly MissionMessenger _missionMessenger;
        private readonly CampaignService _campaignService;
        private readonly IGameDataManager _gameDataManager;
        private readonly IPerkService _perkService;
        private readonly IQuestObserver _questObserver;
        private readonly GameData.Models.QuestModel _questModel;
        private readonly bool _hasPerks;
        private readonly string _rewardCode;
        private readonly string[] _areaEffectPerkCodes;
        private readonly Action _allQuestsFinished;
        private readonly int[] _difficultySteps;
        /// <summary>
        /// Every quest ever started, in order; finished ones stay here and are counted by the state
        /// properties.
        /// </summary>
        private readonly List<IQuest> _quests = new List<IQuest>();
        private bool _isActive;
        private Perk _currentPerk;
        /// <summary>
        /// Index of the last granted perk code. -1 means none has been granted yet, so the next one
        /// is index 0.
        /// </summary>
        private int _activePerkIndex = -1;

        public string TitleTranslation => this._questModel.TitleTranslation;
        public string DescriptionTranslation => this._questModel.DescriptionTranslation;
        public string UnlockDescriptionTranslation { get; }
        public IEntityWithQuests EntityWithQuests { get; }
        public string QuestIconName => this._questModel.QuestIconName;

        /// <summary>
        /// Reports the first in-progress quest, or null when none is running.
        /// </summary>
        public int? QuestCurrentCount => _quests.FirstOrDefault(x => x.State == QuestState.InProgress)?.CurrentCount;

        public int? QuestRequiredCount => _quests.FirstOrDefault(x => x.State == QuestState.InProgress)?.RequiredCount;

        /// <summary>
        /// Counts every quest not in progress, including ones waiting on their reward.
        /// StartNewQuest passes this to the factory as the new quest's position in the chain.
        /// </summary>
        public int QuestsCompleted => _quests.Count(x => x.State != QuestState.InProgress);

        /// <summary>
        /// Needs a quest created for every step and all of them fully Completed; a quest still in
        /// RewardReady keeps this false.
        /// </summary>
        public bool AllQuestsFinished => _difficultySteps.Length <= this._quests.Count && this._quests.All(x => x.State == QuestState.Completed);

        public bool AllQuestsCompleted => QuestsCompleted == _difficultySteps.Length;

        public int[] DifficultySteps => this._difficultySteps;
        public bool HasPerks => this._hasPerks;
        public Perk Perk => this._currentPerk;
        public QuestKeeperState State { get; private set; }

        public event QuestLineStateChangedEventHandler OnQuestKeeperStateChanged;

        public event EventHandler OnQuestCurrentCountUpdated;

        public QuestBlock(IEntityWithQuests questKeeper, string questCode, string rewardCode,
            string[] areaEffectPerkCodes, Action allQuestsFinished, IPlayerDeckService playerDeckService,
            IMissionDataManager missionDataManager, MissionMessenger missionMessenger, CampaignService campaignService,
            IGameDataManager gameDataManager, IPerkService perkService, string unlockDescriptionTranslation, IQuestObserver questObserver)
        {
            this._playerDeckService = playerDeckService;
            this._missionDataManager = missionDataManager;
            this._missionMessenger = missionMessenger;
            this._campaignService = campaignService;
            this._gameDataManager = gameDataManager;
            this._perkService = perkService;
            this.UnlockDescriptionTranslation = unlockDescriptionTranslation;
            this._questObserver = questObserver;
            this.EntityWithQuests = questKeeper;
            this._questModel = this._gameDataManager.Quests.GetItem(questCode);
            this._rewardCode = rewardCode;
            this._areaEffectPerkCodes = areaEffectPerkCodes;
            this._allQuestsFinished = allQuestsFinished;
            int perkCodeCount = areaEffectPerkCodes != null ? areaEffectPerkCodes.Length : 0;
            
            // A null perk array counts as no perks.
            this._hasPerks = 0 < perkCodeCount;
            
            // With perks, the chain is cut to one step per perk code when the model has more
            // steps: model steps {1, 2, 3, 4} and two codes give {1, 2}. Otherwise the model's
            // array is used as is.
            if (0 < perkCodeCount && this._questModel.DifficultySteps.Length > perkCodeCount)
            {
                this._difficultySteps = new int[perkCodeCount];
                Array.Copy(this._questModel.DifficultySteps, 0, this._difficultySteps, 0, perkCodeCount);
            }
            else
                this._difficultySteps = this._questModel.DifficultySteps;
            
            this.State = QuestKeeperState.QuestAvailable;
        }

        public void StartNewQuest()
        {
            this._isActive = true;
            IQuest quest = QuestFactory.CreateQuest(this._questModel, QuestsCompleted, this._rewardCode,
                this._playerDeckService, this._missionDataManager, this._campaignService, this._gameDataManager,
                this, this._questObserver);
            // Subscribing here is how the block hears of the quest's progress; UpdateState then
            // recomputes the keeper state with the new quest included.
            quest.OnStateChanged += this.QuestOnStateChanged;
            quest.OnCountUpdated += this.QuestOnCountUpdated;
            this._quests.Add(quest);
            this.UpdateState();
        }

        public void Cancel()
        {
            this.SetState(QuestKeeperState.Canceled);
        }

        public Reward[] GetRewards()
        {
            // Nothing is returned before the first quest starts; after that, only quests in
            // RewardReady contribute their reward.
            return !this._isActive ? Array.Empty<Reward>() : this._quests
                .Where(x => x.State == QuestState.RewardReady)
                .Select(x => x.Reward)
                .ToArray();
        }
        
        public Perk GetNextAreaEffectPerk()
        {
            // Peeks at the code after the last granted one without advancing the index, so
            // repeated calls look up the same code until a quest completes.
            if (null != this._areaEffectPerkCodes && this._activePerkIndex + 1 < this._areaEffectPerkCodes.Length)
            {
                var code = this._areaEffectPerkCodes[this._activePerkIndex+1];
                return this._perkService.GetPerk(code);
            }
            return null;
        }

        public void NotifyOfDanger()
        {
            // Danger is flagged only while the keeper is idle with a quest on offer; other states
            // are left alone.
            if (this.State != QuestKeeperState.QuestAvailable)
                return;
            this.SetState(QuestKeeperState.QuestAvailableInDanger);
        }

        private void QuestOnStateChanged(bool hasReadyState, QuestState newState)
        {
            // Because && binds tighter, this reads as (not hasReadyState and Completed) or
            // RewardReady. A quest that completes without a ready stage, or one whose reward
            // becomes ready, counts as done. With three steps, the third completion starts no
            // further quest.
            if (!hasReadyState && newState == QuestState.Completed || newState == QuestState.RewardReady)
            {
                this.OnQuestCompleted();
                if (this._quests.Count < this._difficultySteps.Length)
                    this.StartNewQuest();
            }
            this.UpdateState();
        }
        
        private void OnQuestCompleted()
        {
            Perk perk;
            if (this._hasPerks && TryGetNextPerk(out perk))
            {
                // The index advances only when a perk exists for it, so it stays on the last
                // granted code.
                this._activePerkIndex++;

                // The first perk is added to the mission, and each later perk is passed as a
                // replacement for the one granted before it.
                if (this._currentPerk == null)
                {
                    this._perkService.AddMissionPerk(perk);
                }
                else
                {
                    this._perkService.ReplaceMissionPerk(this._currentPerk, perk);
                }

                this._currentPerk = perk;
            }
        }

        private bool TryGetNextPerk(out Perk perk)
        {
            perk = this.GetNextAreaEffectPerk();
            return null != perk;
        }

        private void QuestOnCountUpdated(object sender, EventArgs e) => this.UpdateState();

        private void UpdateState()
        {
            // The count event fires on every update, even when the derived state does not change.
            this.OnQuestCurrentCountUpdated?.Invoke(this, EventArgs.Empty);
            
            // Priority order is all finished, then any reward ready, then any in progress; with
            // none of these, the keeper shows a quest as available.
            var actualState = QuestKeeperState.QuestAvailable;
            if (this.AllQuestsFinished)
                actualState = QuestKeeperState.KeeperIsFinished;
            else if (this._quests.Any<IQuest>(x =>
                x.State == QuestState.RewardReady))
                actualState = QuestKeeperState.RewardsAvailable;
            else if (this._quests.Any<IQuest>(x => x.State == QuestState.InProgress))
                actualState = QuestKeeperState.RewardsUnavailable;
            this.SetState(actualState);
        }

        private void SetState(QuestKeeperState actualState)
        {
            bool stateChanged = this.State != actualState;
            if (!stateChanged)
                return;
            this.State = actualState;
            // The finished callback runs before state event listeners are told.
            if (this.State == QuestKeeperState.KeeperIsFinished)
                this._allQuestsFinished?.Invoke();
            this.OnQuestKeeperStateChanged?.Invoke(this.State);
            // The messenger is notified only on entering RewardsAvailable, not while staying in
            // it, since an unchanged state returns early above.
            if (this.State != QuestKeeperState.RewardsAvailable)
                return;
            this._missionMessenger.Invoke(new QuestCompletedEventArgs(this));
        }

        protected override void Disposed()
        {
            // Quests are disposed after the base cleanup, each in turn.
            base.Disposed();
            int count = this._quests.Count;
            for (int index = 0; index < count; ++index)
                this._quests[index].Dispose();
        }
    }
}
