using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.LocalizationData;
using System;

namespace Orx.Core.Domain
{
    /// <summary>
    /// Базовый класс для здания
    /// </summary>
    public abstract class BaseBuilding : BaseEntityWithPerks
    {
        private readonly MissionMessenger _missionMessenger;
        private IBaseBuildingMediator _mediator;

        /// <summary>
        /// Название здания
        /// </summary>
        public string Title => LocalizationDataManager.Translate(BuildingModel.TitleTranslation);

        /// <summary>
        /// Модель здания
        /// </summary>
        public IBuildingModel BuildingModel { get; private set; }

        /// <summary>
        /// Текущее состояние 
        /// </summary>
        public BuildingState CurrentBuildingState { get; private set; }
        /// <summary>
        /// В строительстве
        /// </summary>
        public bool IsInConstruction => CurrentBuildingState == BuildingState.InConstruction || CurrentBuildingState == BuildingState.InConstructionDestroyed;

        /// <summary>
        /// Базовый конструктор
        /// </summary>
        /// <param name="entityType">Тип сущности</param>
        /// <param name="buildingModel">Модель здания</param>
        /// <param name="canRestore">Может быть отремонтировано до полного запаса прочности в перерывах между волнами</param>
        /// <param name="hasInConstructionState">Имеет состояние "В строительстве"</param>
        /// <param name="isOnPlayerSide">На стороне игрока (true) или на стороне противника (false)</param>
        /// <param name="isMissionObjective">Цель миссии (разрушение ведет к поражению игрока/победе противника)</param>
        /// <param name="perkTarget">Цель действия перков</param>
        /// <param name="element">Элемент стихии здания</param>
        /// <param name="gameDataManager">Менеджер игровых данных</param>
        /// <param name="missionStatisticService">Сервис статистики миссии</param>
        /// <param name="perkService">Сервис перков</param>
        /// <param name="damageForwardService">Сервис перенаправления урона</param>
        /// <param name="chainHitService">Сервис цепочек ударов</param>
        /// <param name="missionMessenger">Шина задач</param>
        /// <param name="deathObserver">Наблюдатель гибели единиц</param>
        protected BaseBuilding(EntityType entityType, IBuildingModel buildingModel, bool canRestore, bool hasInConstructionState, bool isOnPlayerSide, bool isMissionObjective, PerkTarget perkTarget, Element? element, IGameDataManager gameDataManager, MissionStatisticService missionStatisticService, IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService, MissionMessenger missionMessenger, IDeathObserver deathObserver)
            : base(new BaseEntityWithPerksBlockMediator(), entityType, canRestore, false, isOnPlayerSide, isMissionObjective, buildingModel.Attributes, perkTarget, gameDataManager, missionStatisticService, perkService, damageForwardService, chainHitService, missionMessenger, deathObserver, element: element)
        {
            _missionMessenger = missionMessenger;
            BuildingModel = buildingModel;
            CurrentBuildingState = hasInConstructionState ? BuildingState.InConstruction : BuildingState.Alive;

            // This subscription holds the building alive through the messenger until Disposed
            // removes it, so each instance must be disposed once to stop wave restores.
            missionMessenger.OnWaveDefeated += OnWaveDefeated;
        }

        /// <summary>
        /// Устанавливает медиатор событий
        /// </summary>
        /// <param name="mediator">Медиатор событий</param>
        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            // The base mediator is set first so entity-level events work even if the cast below
            // throws.
            base.SetEventsMediator(mediator);
            // A hard cast: passing a mediator that is not an IBaseBuildingMediator throws
            // InvalidCastException here after the base mediator has already been stored.
            _mediator = (IBaseBuildingMediator)mediator;
        }

        /// <summary>
        /// Изменить внешний вид
        /// </summary>
        /// <param name="buildingModel">Модель здания с определением перков и внешним видом</param>
        public void ChangeModel(IBuildingModel buildingModel)
        {
            BuildingModel = buildingModel;
            // Perks are rebuilt from the new model's attributes before the mediator is told, so
            // listeners see the new perks.
            ResetPerks(buildingModel.Attributes);
            _mediator.OnModelChanged();
        }

        /// <summary>
        /// Вызывается при разрушении
        /// </summary>
        protected override void Destroyed()
        {
            base.Destroyed();
            // The construction flag is read before the state changes, so a building destroyed
            // while unfinished keeps its in-construction status.
            SetState(IsInConstruction ? BuildingState.InConstructionDestroyed : BuildingState.Destroyed);
        }

        /// <summary>
        /// Вызывается после ремонта
        /// </summary>
        protected override void Restored()
        {
            base.Restored();
            // Restoring keeps the construction phase: InConstructionDestroyed goes back to
            // InConstruction, Destroyed goes back to Alive.
            SetState(IsInConstruction ? BuildingState.InConstruction : BuildingState.Alive);
        }

        /// <summary>
        /// Вызывается при окончании строительства
        /// </summary>
        /// <param name="isMissionObjective">Цель миссии</param>
        protected virtual void OnConstructionFinished(bool isMissionObjective)
        {
            if (IsInConstruction)
            {
                // Finishing an already complete building does not change its state; an unfinished
                // one becomes Alive or Destroyed depending on whether it is alive.
                SetState(AliveState == AliveState.Alive ? BuildingState.Alive : BuildingState.Destroyed);
            }

            // Runs even when construction was already finished, so the objective conversion does
            // not depend on the state change.
            if (isMissionObjective) ConvertToMissionObjective();
        }

        /// <summary>
        /// Вызывается на завершении волн
        /// </summary>
        /// <param name="sender">Отправитель события</param>
        /// <param name="e">Доп. параметры события</param>
        private void OnWaveDefeated(object sender, WaveDefeatedEventArgs e)
        {
            // Draft buildings are never restored between waves.
            if (CurrentBuildingState == BuildingState.Draft) return;

            // Only these building types are repaired after a defeated wave; other types keep their
            // damage.
            if (BuildingModel.Type == BuildingType.Other ||
                BuildingModel.Type == BuildingType.Castle ||
                BuildingModel.Type == BuildingType.Fence ||
                BuildingModel.Type == BuildingType.Tower)
            {
                Restore();
            }
        }

        /// <summary>
        /// Устанавливает текущее состояние постройки
        /// </summary>
        /// <param name="newState">Новое состояние</param>
        private void SetState(BuildingState newState)
        {
            // Repeated calls with the same state raise no events.
            if (CurrentBuildingState == newState) return;

            var oldState = CurrentBuildingState;
            CurrentBuildingState = newState;

            BuildingStateChanged();
            // The mediator may still be unset when the state changes before SetEventsMediator, so
            // this notification is skipped then; BuildingStateChanged still runs.
            _mediator?.OnBuildingStateChanged(oldState);
        }

        /// <summary>
        /// Изменено текущее состояние здания
        /// </summary>
        protected virtual void BuildingStateChanged() { }

        /// <summary>
        /// Вызывается при удалении
        /// </summary>
        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.OnWaveDefeated -= OnWaveDefeated;
        }
    }
}
