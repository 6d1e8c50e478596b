/*
 * Places a building on the tile grid and ties it into the mission's obstacle, anti-decoration and
 * fog systems. The constructor works out the building's footprint from its rotation and game data,
 * then registers it with the obstacle observer and the anti-decoration observer. Movement goes
 * through a PositionBlock, and the obstacle cells and path cells are rebuilt when the centre cell
 * changes. A counter of deactivated plugins sends the messenger a deactivated or activated notice
 * only when the building passes between having none and having some. Destroy, restore and dispose
 * keep the observers and the messenger in step with that state.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Obstacles;
using Orx.Core.Domain.Pathfinding;
using Orx.Core.Domain.Services;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using UnityEngine;

namespace Orx.Core.Domain
{
    public abstract class BaseTileBuilding :
        BaseBuilding,
        ITileBuilding,
        IEntityToMove
    {
        private readonly IObstacleObserver _obstacleObserver;
        private readonly MissionMessenger _missionMessenger;
        private readonly PositionBlock _positionBlock;

        /// <summary>
        /// Set straight from isHidden in the constructor, which skips the setter, so no
        /// OnIsFoggedChanged fires at creation.
        /// </summary>
        private bool _isFogged;
        private int _antiFogRange;
        /// <summary>
        /// Number of plugins currently deactivated; the messenger is told only when this moves
        /// between zero and non-zero.
        /// </summary>
        private int _deactivatedPluginsCount;
        private readonly string[] _tags;

        public string[] Tags => _tags;
        public Point Location => _positionBlock.Location;
        public Vector2 Position => _positionBlock.Position;
        public Cell CenterCell => _positionBlock.Cell;

        public TileBuilding TileBuilding { get; }

        public HashSet<Point> Locations { get; }
        public IObstacle Obstacle { get; }
        /// <summary>
        /// Null when the prefab's obstacle code matched no obstacle model.
        /// </summary>
        public Cell[] ObstacleCells => Obstacle?.Cells;

        /// <summary>
        /// Every building type except Fence blocks these units.
        /// </summary>
        public bool IsObstacleForBoreal =>
            (BuildingModel.Type != BuildingType.Fence);

        public bool IsObstacleForApproachingOrx => false;

        /// <summary>
        /// A copy of the obstacle cells, refilled in place on each move so the set instance stays
        /// the same.
        /// </summary>
        public HashSet<Cell> PathCells { get; }
        
        public event Action<bool> OnIsFoggedChanged;

        public int AntiFogRange => _antiFogRange;
        public Point[] AdditionalAntiFogPoints => null;

        public bool IsFogged
        {
            get => _isFogged;
            private set
            {
                // The event fires only on a real change, so calling Unfog twice notifies once.
                if (_isFogged != value)
                {
                    _isFogged = value;
                    OnIsFoggedChanged?.Invoke(_isFogged);
                }
            }
        }

        public Cell[] AntiDecorationCells { get; }
        public event AntiFogRangeChangedEventHandler OnAntiFogRangeChanged;

        protected BaseTileBuilding(
            EntityType entityType, 
            Point location, 
            TileBuilding tileBuilding, 
            bool canRestore,
            bool hasInConstructionState, 
            bool isOnPlayerSide, 
            bool isMissionObjective, 
            bool isHidden, 
            PerkTarget perkTarget, 
            Element? element, 
            IGameDataManager gameDataManager,
            IObstacleObserver obstacleObserver, 
            MissionStatisticService missionStatisticService, 
            MissionMessenger missionMessenger,
            IPerkService perkService, 
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            IAntiDecorationObserver antiDecorationObserver,
            IBuildingModel buildingModel,
            IDeathObserver deathObserver)
            :
            base(
                entityType, 
                buildingModel,
                canRestore,
                hasInConstructionState, 
                isOnPlayerSide, 
                isMissionObjective, 
                perkTarget, 
                element, 
                gameDataManager,
                missionStatisticService,
                perkService,
                damageForwardService,
                chainHitService,
                missionMessenger,
                deathObserver)
        {
            _obstacleObserver = obstacleObserver;
            _missionMessenger = missionMessenger;
            Locations = new HashSet<Point>{location};
            TileBuilding = tileBuilding;
            
            _isFogged = isHidden;
            _antiFogRange = AttributeBlock.GetAttributeValue<int>(AttributeEnum.AntiFogRange);
            _tags = AttributeBlock.GetAttributeValue<string[]>(AttributeEnum.Tags);
            
            _positionBlock = new PositionBlock(this, location.ToV2());

            //ANTI-DECORATION
            if (!string.IsNullOrEmpty(BuildingModel.AntiDecorationFieldCode))
            {
                // The field's own rotation index is applied on top of the tile rotation, so the
                // footprint turns with the placed building.
                var rotation = TileBuilding.Rotation.Rotate(BuildingModel.AntiDecorationFieldRotationIndex);
                var antiDecorationField = gameDataManager.AntiDecorationFields.GetItem(BuildingModel.AntiDecorationFieldCode); 
                AntiDecorationCells = ObstacleCellCalculator.GetStructurePartCells(location, rotation, antiDecorationField.CellCount, antiDecorationField.Cells);
                antiDecorationObserver.RegisterTarget(this);
            }
            
            //OBSTACLE
            var buildingPrefabModel = BuildingModel.GetBuildingPrefabModel(TileBuilding.BuildingPrefabCode);
            var obstacleRotation = TileBuilding.Rotation.Rotate(buildingPrefabModel.ObstacleRotationIndex);

            if (gameDataManager.Obstacles.TryGetItem(buildingPrefabModel.ObstacleCode, out var obstacleModel))
            {
                Obstacle = new Obstacle(location, obstacleRotation, obstacleModel);
                PathCells = new HashSet<Cell>(Obstacle.Cells);

                obstacleObserver.RegisterTarget(this);
                
                // With no anti-decoration field, the obstacle footprint is used for
                // anti-decoration instead.
                if (AntiDecorationCells == null)
                {
                    AntiDecorationCells = Obstacle.Cells;
                    antiDecorationObserver.RegisterTarget(this);
                }
            }
        }

        public virtual void Unfog()
        {
            IsFogged = false;
        }

        /// <summary>
        /// Example: two deactivations then two activations give one deactivated notice, at the
        /// first call, and one activated notice, at the last; nothing is sent while the building is
        /// not alive.
        /// </summary>
        public void PluginActivated()
        {
            if (_deactivatedPluginsCount == 1 && AliveState == AliveState.Alive)
            {
                _missionMessenger.BuildingPluginActivated(this);
            }
            _deactivatedPluginsCount--;
        }

        public void PluginDeactivated()
        {
            if (_deactivatedPluginsCount == 0 && AliveState == AliveState.Alive)
            {
                _missionMessenger.BuildingPluginDeactivated(this);
            }

            _deactivatedPluginsCount++;
        }

        public void LocationChanged(Point location)
        {
        }

        public void PositionBlockOnCellChanged(Cell newCenterCell)
        {
            // Rebuilds the set in place with Clear and UnionWith instead of assigning a new set,
            // since the property has no setter.
            Obstacle.Move(newCenterCell);
            
            PathCells.Clear();
            PathCells.UnionWith(Obstacle.Cells);
        }

        public bool CanRestore()
        {
            return AliveState == AliveState.Alive;
        }

        protected void Move(Vector2 newPosition)
        {
            _positionBlock.UpdatePosition(newPosition);
        }

        /// <summary>
        /// Undoes Destroyed: the obstacle is registered again, and a deactivated notice is resent
        /// if plugins were still deactivated when the building died.
        /// </summary>
        protected override void Restored()
        {
            base.Restored();
            
            if (Obstacle != null)
            {
                _obstacleObserver.RegisterTarget(this);
            }

            if (_deactivatedPluginsCount > 0)
            {
                _missionMessenger.BuildingPluginDeactivated(this);
            }
        }

        protected override void Destroyed()
        {
            base.Destroyed();
            
            RemoveFromObservers();

            // Releases the building's deactivated state with the messenger, since a destroyed
            // building no longer counts as deactivated.
            if (_deactivatedPluginsCount > 0)
            {
                _missionMessenger.BuildingPluginActivated(this);
            }
        }

        public override void AttributeIntegerValueChanged(AttributeEnum attributeCode, int newValue, int oldValue)
        {
            base.AttributeIntegerValueChanged(attributeCode, newValue, oldValue);
            
            if (attributeCode == AttributeEnum.AntiFogRange)
            {
                // Cached so AntiFogRange matches the attribute without reading the attribute block
                // each time.
                _antiFogRange = newValue;
                OnAntiFogRangeChanged?.Invoke();
            }
        }

        public override string ToString()
        {
            return $"{GetType().Name}: EntityId={Id}, Location={Location}, IsAlive={AliveState}";
        }

        private void RemoveFromObservers()
        {
            if (Obstacle != null)
            {
                _obstacleObserver.DeleteTarget(this);
            }
        }

        /// <summary>
        /// A dead building was already removed from the obstacle observer in Destroyed, so removal
        /// runs again only if it is still alive.
        /// </summary>
        protected override void Disposed()
        {
            base.Disposed();
            
            if (AliveState == AliveState.Alive)
            {
                RemoveFromObservers();
            }
        }
    }
}
