/*
 * Provides the shared base for neutral buildings: attribute-driven entities fixed at one map
 * point, with an optional obstacle footprint that blocks movement and a flag that records whether
 * they are still under fog. Construction builds a perks block mediator and hands the building's
 * attributes to the base entity. It then reads tags and anti-fog range, builds the obstacle and
 * registers with the observers. Life-cycle overrides keep obstacle registration in step:
 * destruction removes it, restoration adds it back, and disposal removes it only while still
 * alive.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Obstacles;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using UnityEngine;
using IEntity = Orx.Core.Domain.Interfaces.IEntity;

namespace Orx.Core.Domain
{
    public abstract class BaseNeutralBuilding : BaseEntityWithAttributes, IBuilding
    {
        private readonly IObstacleObserver _obstacleObserver;

        public IBuildingModel BuildingModel { get; }

        public BuildingState CurrentBuildingState { get; protected set; } = BuildingState.Alive;
        private readonly StaticPositionBlock _staticPositionBlock;
        /// <summary>
        /// Starts true when the building is hidden or has no positive anti-fog range; only Unfog
        /// clears it, and nothing in this class sets it back to true.
        /// </summary>
        private bool _isFogged;
        private int _antiFogRange;

        private readonly string[] _tags;
        public string[] Tags => _tags;
        public Point Location => _staticPositionBlock.Location;

        public Vector2 Position => _staticPositionBlock.Position;

        public Cell CenterCell => _staticPositionBlock.Cell;

        public IObstacle? Obstacle { get; }

        public Cell[]? ObstacleCells => Obstacle?.Cells;

        public bool IsObstacleForBoreal => true;

        public bool IsObstacleForApproachingOrx => true;

        public Cell[]? AntiDecorationCells => Obstacle?.Cells;

        public int AntiFogRange => _antiFogRange;

        public Point[]? AdditionalAntiFogPoints => null;

        public virtual bool IsFogged => _isFogged;

        public event AntiFogRangeChangedEventHandler? OnAntiFogRangeChanged;

        /// <summary>
        /// Creates the mediator here and passes it through the private constructor, so the same
        /// instance reaches the base entity and, at the end of construction,
        /// SetInnerMediatorAndRecalculate.
        /// </summary>
        protected BaseNeutralBuilding(
            IBuildingModel buildingModel,
            Point location,
            bool isHidden,
            bool canRestore,
            bool isOnPlayerSide,
            IGameDataManager gameDataManager,
            MissionStatisticService missionStatisticService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            MissionMessenger missionMessenger,
            IObstacleObserver obstacleObserver,
            IAntiDecorationObserver antiDecorationObserver,
            IDeathObserver deathObserver
        ) : this(
            new BaseEntityWithPerksBlockMediator(),
            buildingModel,
            location,
            isHidden,
            canRestore,
            isOnPlayerSide,
            gameDataManager,
            missionStatisticService,
            damageForwardService,
            chainHitService,
            missionMessenger,
            obstacleObserver,
            antiDecorationObserver,
            deathObserver)
        {
        }

        private BaseNeutralBuilding(
            BaseEntityWithPerksBlockMediator blockMediator,
            IBuildingModel buildingModel,
            Point location,
            bool isHidden,
            bool canRestore,
            bool isOnPlayerSide,
            IGameDataManager gameDataManager,
            MissionStatisticService missionStatisticService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            MissionMessenger missionMessenger,
            IObstacleObserver obstacleObserver,
            IAntiDecorationObserver antiDecorationObserver,
            IDeathObserver deathObserver
        ) : base(
            blockMediator,
            EntityType.Building,
            canRestore,
            false,
            isOnPlayerSide,
            false,
            buildingModel.Attributes,
            null,
            gameDataManager,
            missionStatisticService,
            damageForwardService,
            chainHitService,
            missionMessenger,
            deathObserver)
        {
            _obstacleObserver = obstacleObserver;
            BuildingModel = buildingModel;
            // Read from the attribute block, which is available here because the base constructor
            // has already run with buildingModel.Attributes.
            _tags = AttributeBlock.GetAttributeValue<string[]>(AttributeEnum.Tags);

            // Only the first prefab decides the footprint, so BuildingPrefabs must hold at least
            // one entry; an unknown obstacle code leaves Obstacle null and skips obstacle
            // registration.
            if (gameDataManager.Obstacles.TryGetItem(buildingModel.BuildingPrefabs[0].ObstacleCode,
                    out ObstacleModel obstacleModel))
            {
                Obstacle = new Obstacle(location, Rotation.Rotation0, obstacleModel);
                obstacleObserver.RegisterTarget(this);
            }

            _staticPositionBlock = new StaticPositionBlock(location);
            // Every building registers for anti-decoration, even without an obstacle, in which
            // case AntiDecorationCells is null.
            antiDecorationObserver.RegisterTarget(this);
            _antiFogRange = AttributeBlock.GetAttributeValue<int>(AttributeEnum.AntiFogRange);
            // Example: isHidden false with range 3 gives false, while a range of 0 or below keeps
            // the building fogged regardless of isHidden.
            _isFogged = isHidden || _antiFogRange <= 0;

            // Runs last so that the obstacle, position block and anti-fog state already exist when
            // the mediator recalculates.
            SetInnerMediatorAndRecalculate(blockMediator);
        }

        public virtual void Unfog() => _isFogged = false;

        public void PluginActivated()
        {
            throw new System.NotSupportedException();
        }

        public void PluginDeactivated()
        {
            throw new System.NotSupportedException();
        }

        public override void AttributeIntegerValueChanged(AttributeEnum attributeCode, int newValue, int oldValue)
        {
            base.AttributeIntegerValueChanged(attributeCode, newValue, oldValue);
            
            // Only the anti-fog range is mirrored and announced; the fogged flag is not
            // recomputed, so a range rising from 0 does not unfog the building.
            if (attributeCode == AttributeEnum.AntiFogRange)
            {
                _antiFogRange = newValue;
                OnAntiFogRangeChanged?.Invoke();
            }
        }

        protected override void Restored()
        {
            base.Restored();

            // Re-adds the obstacle registration that Destroyed removed, so a restored building
            // blocks paths again.
            if (Obstacle is not null)
            {
                _obstacleObserver.RegisterTarget(this);
            }
        }

        protected override void Destroyed()
        {
            base.Destroyed();

            RemoveFromObservers();
        }

        private void RemoveFromObservers()
        {
            if (Obstacle is not null)
            {
                _obstacleObserver.DeleteTarget(this);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();

            // A destroyed building has already left the obstacle observer in Destroyed, so it is
            // removed here only if disposal happens while it is still alive, which avoids a second
            // delete.
            if (AliveState == AliveState.Alive)
            {
                RemoveFromObservers();
            }
        }
    }
}
