/*
 * Models a monsters' lair as a building placed at a corner. It serves at once as an obstacle, an
 * anti-decoration area, a fog-casting and light-giving entity, and a single-target squad for
 * attack wonders. The constructor derives the obstacle and path cell from game data and builds the
 * target, position and fog blocks. It then registers the lair with the fog service and with the
 * obstacle, anti-decoration and target observers, and reserves the corner's connected locations;
 * Destroyed undoes these registrations and the reservation. Contract handling is delegated to the
 * attack wonder, and several interface members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Obstacles;
using Orx.Core.Domain.Pathfinding.TargetSets;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using SceneMain.Mediators;
using UnityEngine;

namespace Orx.Core.Domain
{
    public class MonstersLairBuilding : BaseBuilding, ITileBuilding, ITileEntityWithObstacle, IEntityAntiDecor, IStaticAntiFog, IAttackWonderTarget, ISquad, IFoggedEntity, IDynamicAntiFog, IAttackTarget
    {
        public Point Location => _staticPositionBlock.Location;
        public Vector2 Position => _staticPositionBlock.Position;
        public Cell CenterCell => _staticPositionBlock.Cell;
        public IObstacle Obstacle { get; }
        public Cell[] ObstacleCells => Obstacle.Cells;
        public bool IsObstacleForBoreal => true;
        public bool IsObstacleForApproachingOrx => true;
        public Cell[] AntiDecorationCells => ObstacleCells;
        public WonderType WonderType => WonderType.MonstersLair;
        /// <summary>
        /// Hides the base AttackWonder with the wonder passed to this building's constructor.
        /// </summary>
        public new IAttackWonder AttackWonder => _wonder;
        public TileBuilding TileBuilding { get; }
        public event Action<bool> OnIsFoggedChanged
        {
            add => _fogBlock.OnIsFoggedChanged += value;
            remove => _fogBlock.OnIsFoggedChanged -= value;
        }

        public bool IsFogged => _fogBlock.IsFogged;
        public int AntiFogRange => _antiFogRange;
        public Point[] AdditionalAntiFogPoints => null;
        public event AntiFogRangeChangedEventHandler OnAntiFogRangeChanged;
        public HashSet<Cell> PathCells { get; }
        public string[] Tags => AttributeBlock.GetAttributeValue<string[]>(AttributeEnum.Tags);
        public event EventHandler OnDismissed;
        /// <summary>
        /// The lair acts as its own squad, and its aims come from the single-target block.
        /// </summary>
        public new ISquad Squad => this;
        public Vector2 AimPosition { get; }
        public List<IAttackTarget> Aims => _targetSetBlock.Aims;
        public bool IsEmpty => _targetSetBlock.IsEmpty;
        public event EventHandler OnUpdated;
        /// <summary>
        /// Taken from the wonder's current contract, or 0 when there is none.
        /// </summary>
        public int Priority => GetContract()?.Priority ?? 0;
        public bool IsInvisible => false;
        /// <summary>
        /// Reading IsRevealed throws NotSupportedException, as do Reveal, CancelReveal, CanRestore
        /// and the plugin methods.
        /// </summary>
        public bool IsRevealed => throw new NotSupportedException();
        public event Action OnInvisibleChanged;
        private const Rotation DefaultRotation = Rotation.Rotation0;
        private readonly IObstacleObserver _obstacleObserver;
        private readonly IAntiDecorationObserver _antiDecorationObserver;
        private readonly ITargetObserver _targetObserver;
        private readonly ReserveLocationService _reserveLocationService;
        private readonly FogService _fogService;
        private readonly Corner _corner;
        private readonly IAttackWonder _wonder;
        private readonly SingleTargetSetBlock _targetSetBlock;
        private readonly StaticPositionBlock _staticPositionBlock;
        private readonly FogBlock _fogBlock;
        private int _antiFogRange;
        private IBaseBuildingMediator _buildingEventsMediator;

        public MonstersLairBuilding(IBuildingModel<string> buildingModel,
            Corner corner, bool canRestore,
            bool hasInConstructionState, PerkTarget perkTarget,
            IAttackWonder wonder,
            IGameDataManager gameDataManager, MissionStatisticService missionStatisticService, IPerkService perkService,
            IDamageForwardService damageForwardService, ChainHitService chainHitService, MissionMessenger missionMessenger, IObstacleObserver obstacleObserver,
            IAntiDecorationObserver antiDecorationObserver, ITargetObserver targetObserver, ReserveLocationService reserveLocationService, FogService fogService, IDeathObserver deathObserver) 
            : base(EntityType.Building, buildingModel,
                canRestore,
                false,
                false,
                hasInConstructionState, perkTarget, null, gameDataManager, missionStatisticService, perkService,
                damageForwardService, chainHitService, missionMessenger, deathObserver)
        {
            _corner = corner;
            _wonder = wonder;
            _obstacleObserver = obstacleObserver;
            _antiDecorationObserver = antiDecorationObserver;
            _targetObserver = targetObserver;
            _reserveLocationService = reserveLocationService;
            _fogService = fogService;

            _antiFogRange = AttributeBlock.GetAttributeValue<int>(AttributeEnum.AntiFogRange);
            // Uses the model's first building prefab and the fixed Rotation0, so the model must
            // list at least one prefab.
            TileBuilding = new TileBuilding(buildingModel.Code, buildingModel.BuildingPrefabs[0].Code, DefaultRotation);
            BuildingPrefabModel buildingPrefabModel = BuildingModel.GetBuildingPrefabModel(TileBuilding.BuildingPrefabCode);

            // Obstacle, PathCells and AimPosition are set only when the prefab's obstacle code is
            // found. Otherwise they keep null and the default vector, and members that read
            // Obstacle, such as ObstacleCells, see null.
            if (gameDataManager.Obstacles.TryGetItem(buildingPrefabModel.ObstacleCode, out ObstacleModel obstacleModel))
            {
                MonstersLairObstacle obstacle = new MonstersLairObstacle(corner, DefaultRotation, obstacleModel);
                Obstacle = obstacle;
                PathCells = new HashSet<Cell> {obstacle.PathCell};
                // The aim point is the obstacle's path cell, not the corner position.
                AimPosition = obstacle.PathCell.ToV2();
            }

            _targetSetBlock = new SingleTargetSetBlock(this);
            // Re-raises the block's update with this building as sender.
            _targetSetBlock.OnUpdated += (_, e) => OnUpdated?.Invoke(this, e);

            _staticPositionBlock = new StaticPositionBlock(corner);
            // The fog block is given every location the position block derives from the corner.
            _fogBlock = new FogBlock(fogService, missionMessenger, _staticPositionBlock.Locations.ToArray());

            // Destroyed undoes these registrations one by one, so any registration added here
            // needs a matching removal there.
            fogService.TryAddDynamicLightSource(this);
            obstacleObserver.RegisterTarget(this);
            antiDecorationObserver.RegisterTarget(this);
            targetObserver.RegisterTarget(this);
            ReserveCornerLocations();
        }

        public void StartContract(IContract contract)
        {
            _wonder.SetContract(contract);
        }

        public void BecomeContractFlagCarrier()
        {
            // Requires SetEventsMediator to have been called first; before that the mediator field
            // is null.
            _buildingEventsMediator.BecomeContractFlagCarrier();
        }

        public void ActivateContractPriority()
        {
            // Moves this target into the target observer's contract targets;
            // DeactivateContractPriority moves it back.
            _targetObserver.MoveToContractTargets(this);
        }

        public void DeactivateContractPriority()
        {
            _targetObserver.MoveFromContractTargets(this);
        }

        public IContract GetContract()
        {
            return _wonder.Contract;
        }
        /// <summary>
        /// Empty; the fog state is exposed through the fog block.
        /// </summary>
        public void Unfog()
        {
        }

        public void PluginActivated()
        {
            throw new NotSupportedException();
        }

        public void PluginDeactivated()
        {
            throw new NotSupportedException();
        }
        
        public void Reveal()
        {
            throw new NotSupportedException();
        }

        public void CancelReveal()
        {
            throw new NotSupportedException();
        }

        public bool CanRestore()
        {
            throw new NotSupportedException();
        }
        
        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            // The cast throws InvalidCastException for a mediator that is not an
            // IBaseBuildingMediator. The stored reference is what BecomeContractFlagCarrier uses.
            _buildingEventsMediator = (IBaseBuildingMediator) mediator;
        }

        public override void AttributeIntegerValueChanged(AttributeEnum attributeCode, int newValue, int oldValue)
        {
            base.AttributeIntegerValueChanged(attributeCode, newValue, oldValue);
            // Keeps the cached anti-fog range in step with the attribute, and notifies listeners
            // only for that attribute.
            if (attributeCode == AttributeEnum.AntiFogRange)
            {
                _antiFogRange = newValue;
                OnAntiFogRangeChanged?.Invoke();
            }
        }

        private void ReserveCornerLocations()
        {
            // Reserves every location connected to the corner; ReleaseCornerLocations walks the
            // same set to undo it.
            foreach (var location in _corner.GetConnectedLocation())
            {
                _reserveLocationService.ReserveLocation(location);
            }
        }

        private void ReleaseCornerLocations()
        {
            foreach (var location in _corner.GetConnectedLocation())
            {
                _reserveLocationService.ReleaseLocation(location);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            // Disposes the fog block after the base disposal; unregistration happens in Destroyed,
            // not here.
            _fogBlock.Dispose();
        }

        protected override void Destroyed()
        {
            base.Destroyed();
            // Tells the wonder first, then releases the reserved locations and unregisters from
            // fog and every observer. OnDismissed is raised only after that, so listeners see the
            // lair already removed from the observers.
            _wonder.WonderTargetDestroyed(this);
            ReleaseCornerLocations();
            _fogService.TryRemoveDynamicLightSource(this);
            _obstacleObserver.DeleteTarget(this);
            _antiDecorationObserver.DeleteTarget(this);
            _targetObserver.DeleteTarget(this);
            _targetSetBlock.Destroyed();
            OnDismissed?.Invoke(this, EventArgs.Empty);
        }
    }
}
