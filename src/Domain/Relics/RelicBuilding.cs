/*
 * Models a relic as a standalone tile building that moves between three states: standing in the
 * field, hidden, and installed. Each state change updates which services know about it, namely the
 * reserved locations, fog light sources, and the obstacle, anti-decoration and wonder-target
 * observers, and then raises OnStateChanged. The relic wonder holds the contract that drives
 * Priority and contract-target membership. Disposal releases the location and removes the relic
 * from those observers.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Buildings;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Relics
{
    public class RelicBuilding : BaseStandaloneTileBuilding, IWonderTarget, ICollectableWonderTarget, IDynamicAntiFog
    {
        private readonly ReserveLocationService _reserveLocationService;
        private readonly FogService _fogService;
        private readonly WonderTargetObserver _wonderTargetObserver;
        private readonly IObstacleObserver _obstacleObserver;
        private readonly IAntiDecorationObserver _antiDecorationObserver;

        /// <summary>
        /// Null until SetEventsMediator runs, so StartContract needs the mediator to be set first.
        /// </summary>
        private IBaseBuildingMediator _buildingEventsMediator;
        private readonly RelicWonder _relicWonder;
        private RelicBuildingState _state;

        public ICollectableWonder CollectableWonder => _relicWonder;
        public bool BeingCollected { get; private set; }
        public WonderType WonderType => WonderType.Relic;
        public IRelic Relic => _relicWonder.Relic;
        public event Action OnStateChanged;
        public RelicBuildingState State => _state;
        /// <summary>
        /// Priority is the current contract's priority, or 0 when the relic carries no contract.
        /// </summary>
        public int Priority => GetContract()?.Priority ?? 0;

        /// <summary>
        /// The base tile building is generated from the building model at the given location. The
        /// relic starts as StandingInField and registers with its services directly rather than
        /// through ChangeState, so OnStateChanged is not raised on creation.
        /// </summary>
        public RelicBuilding(RelicWonder relicWonder, IBuildingModel<string> buildingModel, Point location, IGameDataManager gameDataManager,
            MissionStatisticService missionStatisticService, IDamageForwardService damageForwardService, ChainHitService chainHitService,
            MissionMessenger missionMessenger, IObstacleObserver obstacleObserver, IAntiDecorationObserver antiDecorationObserver,
            ReserveLocationService reserveLocationService, WonderTargetObserver wonderTargetObserver, IDeathObserver deathObserver, 
            ITargetObserver targetObserver, IMissionDataManager missionDataManager, AreaEffectObserver areaEffectObserver,
            IPerkService perkService, ItemService itemService, IBuffService buffService, IBuffFactory buffFactory, RevealObserver revealObserver,
            ITickObserver tickObserver, FogService fogService) : base(location, buildingModel.GenerateTileBuildingToSummon(location, missionDataManager),
            false, true, null, gameDataManager, targetObserver, obstacleObserver, missionStatisticService,
            areaEffectObserver, missionMessenger, perkService, damageForwardService, chainHitService, itemService, buffService, buffFactory,
            antiDecorationObserver, buildingModel, revealObserver, tickObserver, deathObserver)
        {
            _reserveLocationService = reserveLocationService;
            _fogService = fogService;
            _wonderTargetObserver = wonderTargetObserver;
            _obstacleObserver = obstacleObserver;
            _antiDecorationObserver = antiDecorationObserver;
            _relicWonder = relicWonder;
            _state = RelicBuildingState.StandingInField;
            ReserveLocationAndRegisterInObservers();
        } 

        /// <summary>
        /// Hiding releases the reserved location and removes the relic from all observers,
        /// including as a dynamic light source.
        /// </summary>
        public void Hide()
        {
            ChangeState(RelicBuildingState.Hidden);
        }

        public void AppearInField(UnityEngine.Vector2 position)
        {
            // Move runs before ChangeState so the reservation and registrations made for
            // StandingInField use the new location.
            Move(position);
            ChangeState(RelicBuildingState.StandingInField);
        }

        public void Install(UnityEngine.Vector2 position)
        {
            // Only a relic standing in the field holds a reserved location, because a hidden one
            // released it when hidden. The release uses the old Location, so it must happen before
            // Move.
            if (_state == RelicBuildingState.StandingInField)
                _reserveLocationService.ReleaseLocation(Location);
            Move(position);
            ChangeState(RelicBuildingState.Installed);
        }

        public void StartContract(IContract contract)
        {
            // The contract is stored on the relic wonder, which is also what GetContract and
            // Priority read.
            _relicWonder.SetContract(contract);
            _buildingEventsMediator.BecomeContractFlagCarrier();
        }

        public void ActivateContractPriority()
        {
            // Moves this relic into the wonder-target observer's contract targets;
            // DeactivateContractPriority moves it back out.
            _wonderTargetObserver.MoveToContractTargets(this);
        }

        public void DeactivateContractPriority()
        {
            _wonderTargetObserver.MoveFromContractTargets(this);
        }

        public IContract GetContract()
        {
            return _relicWonder.Contract;
        }

        public void StartCollection()
        {
            // BeingCollected is a plain flag; setting or clearing it changes no state and informs
            // no observer.
            BeingCollected = true;
        }

        public void CancelCollection()
        {
            BeingCollected = false;
        }

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            // The cast throws InvalidCastException if the mediator is not an
            // IBaseBuildingMediator.
            _buildingEventsMediator = (IBaseBuildingMediator)mediator;
        }

        private void ChangeState(RelicBuildingState newState)
        {
            // The state is stored before the side effects run, so OnStateChanged handlers reading
            // State see the new value.
            _state = newState;
            
            switch (newState)
            {
                case RelicBuildingState.StandingInField:
                    ReserveLocationAndRegisterInObservers();
                    break;
                case RelicBuildingState.Hidden:
                    ReleaseLocationAndRemoveFromObservers();
                    break;
                // Installed relics join the player side (Install frees their field tile), become static
                // light and stay obstacles, but can no longer be wonder targets.
                case RelicBuildingState.Installed:
                    ChangeIsOnPlayerSide(true);
                    _fogService.TryAddStaticLightSource(this);
                    _obstacleObserver.RegisterTarget(this);
                    _antiDecorationObserver.DeleteTarget(this);
                    _wonderTargetObserver.DeleteTarget(this);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            OnStateChanged?.Invoke();
        }

        private void ReserveLocationAndRegisterInObservers()
        {
            _reserveLocationService.ReserveLocation(Location);
            _fogService.TryAddDynamicLightSource(this);
            _obstacleObserver.RegisterTarget(this);
            _antiDecorationObserver.RegisterTarget(this);
            // The relic registers as a contract target right away when its wonder already carries
            // a contract, for example when a contracted relic reappears in the field.
            _wonderTargetObserver.RegisterTarget(this, _relicWonder.Contract != null);
        }
        
        private void ReleaseLocationAndRemoveFromObservers()
        {
            _reserveLocationService.ReleaseLocation(Location);
            _fogService.TryRemoveDynamicLightSource(this);
            _obstacleObserver.DeleteTarget(this);
            _antiDecorationObserver.DeleteTarget(this);
            _wonderTargetObserver.DeleteTarget(this);
        }

        protected override void Disposed()
        {
            base.Disposed();
            
            // This cleanup runs in whatever state the relic is in when disposed.
            ReleaseLocationAndRemoveFromObservers();
        }
    }
}
