/*
 * A neutral building that carries a treasure wonder. Its constructor reserves the map location,
 * adds itself as a dynamic light source to the fog service and registers as a wonder target, and
 * Disposed releases those three registrations again. Contracts are stored on the wonder, while
 * contract priority moves the building between the observer's target groups. Fog state and its
 * change event come from an internal FogBlock. SetEventsMediator must run before StartContract,
 * which uses the mediator without a null check.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Obstacles;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.LocalizationData;
using SceneMain;
using SceneMain.Mediators;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Orx.Core.Domain
{
    public class TreasureBuilding : BaseNeutralBuilding, IFoggedEntity, ICollectableWonderTarget, IDynamicAntiFog
    {
        private readonly ReserveLocationService _reserveLocationService;
        private readonly WonderTargetObserver _wonderTargetObserver;
        private readonly FogService _fogService;
        private readonly TreasureWonder _treasureWonder;
        private readonly FogBlock _fogBlock;
        private IBaseBuildingMediator _buildingEventsMediator;

        /// <summary>
        /// Looked up through the localization manager on every read rather than cached.
        /// </summary>
        public string Title => LocalizationDataManager.Translate(BuildingModel.TitleTranslation);
        public Vector2 AimPosition { get; }
        public HashSet<Cell> PathCells { get; }
        /// <summary>
        /// Subscriptions are forwarded straight to the FogBlock, so handlers are attached to the
        /// block itself.
        /// </summary>
        public event Action<bool> OnIsFoggedChanged
        {
            add => _fogBlock.OnIsFoggedChanged += value;
            remove => _fogBlock.OnIsFoggedChanged -= value;
        }
        public override bool IsFogged => _fogBlock.IsFogged;
        public WonderType WonderType => WonderType.Treasure;
        public ICollectableWonder CollectableWonder => _treasureWonder;
        public bool BeingCollected { get; private set; }
        /// <summary>
        /// Falls back to 0 when the wonder holds no contract.
        /// </summary>
        public int Priority => GetContract()?.Priority ?? 0;

        public TreasureBuilding(
            TreasureWonder treasureWonder,
            IBuildingModel buildingModel,
            Point location,
            IGameDataManager gameDataManager,
            MissionStatisticService missionStatisticService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            MissionMessenger missionMessenger,
            IObstacleObserver obstacleObserver,
            IAntiDecorationObserver antiDecorationObserver,
            ReserveLocationService reserveLocationService,
            WonderTargetObserver wonderTargetObserver,
            IDeathObserver deathObserver,
            FogService fogService) : base(
                buildingModel,
                location,
                false,
                false,
                false,
                gameDataManager,
                missionStatisticService,
                damageForwardService,
                chainHitService,
                missionMessenger,
                obstacleObserver,
                antiDecorationObserver,
                deathObserver)
        {
            _reserveLocationService = reserveLocationService;
            _wonderTargetObserver = wonderTargetObserver;
            _fogService = fogService;
            _treasureWonder = treasureWonder;

            _fogBlock = new FogBlock(fogService, missionMessenger, location);
            _reserveLocationService.ReserveLocation(location);
            _fogService.TryAddDynamicLightSource(this);

            _wonderTargetObserver.RegisterTarget(this);
            // PathCells is a new set built from the obstacle's cells, so editing it leaves
            // Obstacle.Cells unchanged.
            PathCells = new HashSet<Cell>(Obstacle.Cells);
            // Aims at the obstacle's centre cell, or at the entity Position when Obstacle is null.
            AimPosition = Obstacle?.CenterCell.ToV2() ?? Position;
        }

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            _buildingEventsMediator = (IBaseBuildingMediator)mediator;
        }

        public void StartContract(IContract contract)
        {
            // The contract lives on the wonder, so GetContract and Priority read it back from
            // there.
            _treasureWonder.SetContract(contract);
            _buildingEventsMediator.BecomeContractFlagCarrier();
        }

        public void ActivateContractPriority()
        {
            // Moves this building into the observer's contract targets; DeactivateContractPriority
            // moves it back.
            _wonderTargetObserver.MoveToContractTargets(this);
        }

        public void DeactivateContractPriority()
        {
            _wonderTargetObserver.MoveFromContractTargets(this);
        }

        public IContract GetContract()
        {
            return _treasureWonder.Contract;
        }

        public void StartCollection()
        {
            // Only a flag for callers; starting or cancelling collection changes nothing else in
            // this class.
            BeingCollected = true;
        }

        public void CancelCollection()
        {
            BeingCollected = false;
        }

        protected override void Disposed()
        {
            // Base cleanup runs first, then the fog block is disposed and the location, light
            // source and wonder target registrations from the constructor are released.
            base.Disposed();
            _fogBlock.Dispose();
            _reserveLocationService.ReleaseLocation(Location);
            _fogService.TryRemoveDynamicLightSource(this);
            _wonderTargetObserver.DeleteTarget(this);
        }
    }
}
