/*
 * A village building with a quest line, stealth, targeting and an element read from its
 * attributes, which can leave its neutral side at most once. ConvertToPlayerVillage hands it to
 * the player, starting its quest and announcing it as an element provider. If it is destroyed
 * while still neutral it instead becomes an Orx spawn point: it is restored, reserves and kills
 * the soil around it and cancels its quests. Mediator calls are null-conditional, so these methods
 * also run before SetEventsMediator.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Obstacles;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using SceneMain;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Pool;

namespace Orx.Core.Domain
{
    public class Village : BaseNeutralBuilding, IAttackTarget, IEntityWithElement, IInvisibleEntity, IEntityWithSquad, ISquad, IEntityWithQuests, IElementProvider
    {
        private const string UnlockDescriptionTranslation = "VillageUnlockQuest";

        private enum Side
        {
            Neutral,
            Orx,
            Player
        }

        private readonly MissionMessenger _missionMessenger;
        private readonly ITargetObserver _targetObserver;
        private readonly WaveService _waveService;
        private readonly ReserveLocationService _reserveLocationService;
        private readonly SoilService _soilService;
        private IVillageEventsMediator _eventsMediator;
        private readonly SingleTargetSetBlock _targetSetBlock;
        private readonly InvisibleBlock _invisibleBlock;
        private readonly QuestBlock _questBlock;
        private readonly VillageModel _villageModel;
        /// <summary>
        /// Starts as Neutral, the enum default, and is only ever set to Orx or Player afterwards,
        /// so each conversion is one-way and only the first one happens.
        /// </summary>
        private Side _currentSide;
        private string _descriptionTranslation;

        /// <summary>
        /// Read from the attribute block on each access; SetElement throws, so the element changes
        /// only through attributes.
        /// </summary>
        public Element Element => this.GetAttributeValue<Element>(AttributeEnum.Element);
        public HashSet<Cell> PathCells { get; }
        public bool IsInvisible => _invisibleBlock.IsInvisible;
        public bool IsRevealed => _invisibleBlock.IsRevealed;
        /// <summary>
        /// The village acts as its own squad, with the single-target set block supplying Aims and
        /// IsEmpty.
        /// </summary>
        public ISquad Squad => this;
        public Vector2 AimPosition { get; }
        public List<IAttackTarget> Aims => _targetSetBlock.Aims;
        public bool IsEmpty => _targetSetBlock.IsEmpty;
        public bool IsNeutral => _currentSide == Side.Neutral;
        public string Title { get; }
        public string DescriptionTranslation => _descriptionTranslation;
        public IQuestLine QuestLine => _questBlock;
        public string Icon => ((VillageModel)BuildingModel).Icon;
        public OrxSpawnPoint OrxSpawnPoint { get; }
        public event Action OnElementChanged;
        public event Action OnInvisibleChanged;
        public event EventHandler OnUpdated;
        public event EventHandler OnDismissed;

        public Village(
            VillageModel buildingModel,
            string title,
            Point location,
            string questCode,
            OrxSpawnPoint orxSpawnPoint,
            bool isHidden,
            IGameDataManager gameDataManager,
            MissionStatisticService missionStatisticService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            MissionMessenger missionMessenger,
            ObstacleObserver obstacleObserver,
            IAntiDecorationObserver antiDecorationObserver,
            FogService fogService,
            ITargetObserver targetObserver,
            RevealObserver revealObserver,
            WaveService waveService,
            ReserveLocationService reserveLocationService,
            IPlayerDeckService playerDeckService,
            IMissionDataManager missionDataManager,
            CampaignService campaignService,
            IPerkService perkService,
            SoilService soilService,
            IQuestObserver questObserver,
            IDeathObserver deathObserver) : base(
                buildingModel,
                location,
                isHidden,
                true,
                true,
                gameDataManager,
                missionStatisticService,
                damageForwardService,
                chainHitService,
                missionMessenger,
                obstacleObserver,
                antiDecorationObserver,
                deathObserver)
        {
            _missionMessenger = missionMessenger;
            _targetObserver = targetObserver;
            _waveService = waveService;
            _reserveLocationService = reserveLocationService;
            _soilService = soilService;
            _villageModel = buildingModel;
            _descriptionTranslation = BuildingModel.DescriptionTranslation;
            Title = title;
            OrxSpawnPoint = orxSpawnPoint;
            PathCells = new HashSet<Cell>(Obstacle.Cells);
            _targetSetBlock = new SingleTargetSetBlock(this);
            // Stealth and alive state are read once to seed the invisible block; later state
            // changes reach it through Restored and Destroyed.
            bool isAlive = CurrentBuildingState == BuildingState.Alive;
            bool hasStealth = AttributeBlock.GetAttributeValue<bool>(AttributeEnum.Stealth);
            _invisibleBlock = new InvisibleBlock(hasStealth, IsStunned, IsTaunt, isAlive, false, this, revealObserver, InvisibleChanged);

            fogService.TryAddStaticLightSource(this);
            reserveLocationService.ReserveLocation(location);

            _questBlock = new QuestBlock(
                this,
                questCode,
                null,
                buildingModel.PerkCodes,
                OnAllQuestsFinished,
                playerDeckService,
                missionDataManager,
                missionMessenger,
                campaignService,
                gameDataManager,
                perkService,
                UnlockDescriptionTranslation,
                questObserver);
            AimPosition = Obstacle?.CenterCell.ToV2() ?? Position;
        }

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            _eventsMediator = (IVillageEventsMediator)mediator;
        }

        public void SetElement(Element element)
        {
            throw new NotSupportedException();
        }

        public void Reveal()
        {
            // The mediator hears OnRevealed only when TryReveal returns true.
            if (_invisibleBlock.TryReveal())
            {
                _eventsMediator?.OnRevealed();
            }
        }

        public void CancelReveal()
        {
            _invisibleBlock.CancelReveal();
        }

        public void ConvertToPlayerVillage()
        {
            // Only a neutral village converts; an Orx spawn point or an existing player village
            // ignores the call.
            if (_currentSide != Side.Neutral)
            {
                return;
            }

            _currentSide = Side.Player;
            // The quest starts before the opened and element-provider messages go out, and the
            // village then leaves the target observer, which AllowTargeting only fills while
            // neutral.
            _questBlock.StartNewQuest();
            _missionMessenger.Invoke(new VillageOpenedEventArgs(this));
            _missionMessenger.Invoke(new ElementProviderAddedEventArgs(this, Element));

            _targetObserver.DeleteTarget(this);

            _eventsMediator?.OnConvertToPlayerVillage();
        }

        public void AllowTargeting()
        {
            if (_currentSide == Side.Neutral)
            {
                _targetObserver.RegisterTarget(this);
            }
        }

        public void NotifyOfDanger()
        {
            if (_currentSide == Side.Neutral)
            {
                // Danger reaches the quest block only while neutral; after conversion the quests
                // are either running for the player or cancelled.
                _questBlock.NotifyOfDanger();
            }
        }

        protected override void Restored()
        {
            base.Restored();
            // Mirrors Destroyed: state, target set and invisible block are all switched back to
            // alive.
            CurrentBuildingState = BuildingState.Alive;
            _targetSetBlock.Restored();
            _invisibleBlock.OnStateChanged(true);
        }

        protected override void Destroyed()
        {
            base.Destroyed();
            CurrentBuildingState = BuildingState.Destroyed;
            // Every destruction drops the village from the target observer and marks the blocks
            // dead; only a still-neutral village then goes on to become an Orx spawn point.
            _targetObserver.DeleteTarget(this);
            _targetSetBlock.Destroyed();
            _invisibleBlock.OnStateChanged(false);

            TryConvertToOrxSpawnPoint();
        }

        private void TryConvertToOrxSpawnPoint()
        {
            if(_currentSide != Side.Neutral)
            {
                return;
            }

            // Restore is called while the side is still Neutral; then the side becomes Orx, the
            // village leaves the player's side and its description switches to the model's
            // Orx-side text.
            Restore();
            _currentSide = Side.Orx;
            ChangeIsOnPlayerSide(false);
            _descriptionTranslation = _villageModel.OrxSideDescriptionTranslation;

            // From here the village is an elemental spawn point for waves, and its pending quests
            // are cancelled.
            _waveService.AddOrxElementalSpawnPoint(this);
            _questBlock.Cancel();

            // The pooled set goes back to the CollectionPool when the using block ends, so it must
            // not be kept past this block.
            using (CollectionPool<HashSet<Point>, Point>.Get(out HashSet<Point> pointSet))
            {
                // Cells within range 1 are reserved; the village cell is added only afterwards, so
                // dead soil covers the ring plus the centre, and HashSet ignores the centre if the
                // range already held it.
                Location.GetCircleRangeHashSet(1, pointSet, true);
                foreach(Point cell in pointSet)
                {
                    _reserveLocationService.ReserveLocation(cell);
                }

                pointSet.Add(Location);
                _soilService.AddDeadSoil(pointSet);
            }

            // The message and mediator call go out only after the side change, reservations and
            // soil are done.
            _missionMessenger.Invoke(new VillageToOrxSpawnPointEventArgs());
            _eventsMediator?.OnConvertToOrxSpawnPoint();
        }

        private void OnAllQuestsFinished()
        {
        }

        private void InvisibleChanged()
        {
            OnInvisibleChanged?.Invoke();
        }

        protected override void Disposed()
        {
            base.Disposed();
            _targetSetBlock.Dispose();
            _invisibleBlock.Dispose();
            _questBlock.Dispose();
            // The removal message carries the element code read at disposal, after the blocks are
            // disposed.
            _missionMessenger.Invoke(new ElementProviderRemovedEventArgs(this, Element.Code));
        }
    }
}
