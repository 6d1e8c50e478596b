/*
 * Implements the final boss as a state-driven unit. It sleeps until a wave spawns, then sits in
 * its castle, casting random curses at night and opening portals each wave. After that it walks
 * its path in steps, reserving tiles and killing player targets in a square around each tile it
 * crosses. A state block owned by the unit holds the current state; each state asks the unit to
 * act through CreatePortals, CastCurse or StartWalk and moves it on through ChangeState. The unit
 * forwards its ticks and updates to that state, and the invisible block is recomputed on every
 * state change.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Transactions.Spells;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Orx.Core.Domain.Units.BossFinal
{
    public class BossFinalUnit : BaseBossUnit, IMovingEntity
    {
        public static readonly Direction[] AvailableDirections = new[]
        {
            Direction.Top,
            Direction.Left
        };

        private readonly ITargetObserver _targetObserver;
        private readonly ReserveLocationService _reserveLocationService;

        public const string DestroyAroundRangeSettingsKey = "DestroyAroundRange";
        public const string FinalPathTileCountSettingsKey = "FinalPathTileCount";

        private readonly BossFinalContext _context;

        private readonly BossFinalStateFactory _factory;

        private readonly FinalBossStateBlock _stateBlock;

        private readonly InvisibleBlock _invisibleBlock;

        private IInvisibleEntityEventsMediator _invisibleEntityEventsMediator;

        /// <summary>
        /// Range of the square handled around each tile on the walk and around the landing point,
        /// read from settings under DestroyAroundRangeSettingsKey.
        /// </summary>
        public int DestroyAroundRange { get; }

        public override bool IsInvisible => _invisibleBlock.IsInvisible;

        public override bool IsRevealed => _invisibleBlock.IsRevealed;

        /// <summary>
        /// Seconds per walk step, parsed with the invariant culture so the decimal separator is a
        /// dot.
        /// </summary>
        public float PathStepTime { get; }

        public event EventHandler OnPortalCreated;
        public event EventHandler OnCurseUsed;
        public event EventHandler<BossFinalWalkEventArgs> OnStartWalking;

        private readonly int _portalCount;
        private readonly int _spawnUnitCount;

        private readonly OrxModel _spawnUnitModel;
        private readonly int _pathStepLength;

        /// <summary>
        /// _pathLength is the total number of tiles the walk covers, split over _pathStepLength
        /// walks; _pathStepLeft and _pathLengthLeft count down what remains as StartWalk runs.
        /// </summary>
        private readonly int _pathLength;
        private int _pathStepLeft;
        private int _pathLengthLeft;
        private readonly Direction _walkDirection;

        public override Point[] AdditionalAntiFogPoints
        {
            get
            {
                // While the boss is in the castle or before any state is set, the locations
                // connected to the spawn corner and to the corner one step diagonally from it are
                // kept clear of fog; any other state adds no points.
                if (CurrentState.Code == BossFinalStateCode.SittingInCastle ||
                    CurrentState.Code == BossFinalStateCode.Undefined)
                {
                    var start = _context.BossService.SpawnCorner.GetConnectedLocation();
                    var finish = new Corner(_context.BossService.SpawnCorner.X + 1,
                        _context.BossService.SpawnCorner.Y + 1).GetConnectedLocation();
                    return start.Concat(finish).ToArray();
                }
                return null;
            }
        }

        public IState<BossFinalStateCode> CurrentState => (IState<BossFinalStateCode>) _stateBlock.CurrentState;

        private readonly string[] _spellCodes;

        public BossFinalUnit(IUnitData unitData, Vector2 position2d,
            IUnitSquad unitSquad,
            MissionMessenger missionMessenger, IGameDataManager gameDataManager,
            ITargetObserver targetObserver, MissionStatisticService missionStatisticService,
            ItemService itemService,
            IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService,
            ReserveLocationService reserveLocationService, BossService bossService, OrxService orxService,
            OrxPortalService orxPortalService, FogService fogService, IBuffFactory buffFactory, IMissionDataManager missionDataManager, DayNightService dayNightService,
            IBuffService buffService, RevealObserver revealObserver, ITickObserver tickObserver, IDeathObserver deathObserver)
            : base(unitData, position2d, unitSquad, missionMessenger, gameDataManager,
                targetObserver, missionStatisticService, itemService, perkService, damageForwardService, chainHitService, buffService, buffFactory, tickObserver, deathObserver)
        {
            _targetObserver = targetObserver;
            _reserveLocationService = reserveLocationService;
            _context = new BossFinalContext(this, unitSquad, missionMessenger, bossService, dayNightService,
                gameDataManager, targetObserver, missionDataManager, reserveLocationService, orxService, orxPortalService);

            // Every setting is parsed with int.Parse or float.Parse, so a malformed value throws
            // during construction.
            var settings = _context.BossService.BossModel.Settings;
            _portalCount = int.Parse(settings["PortalCount"]);
            _pathLength = int.Parse(settings[FinalPathTileCountSettingsKey]);
            _spawnUnitCount = int.Parse(settings["SpawnUnitCount"]);
            _spawnUnitModel = gameDataManager.Orxes.GetItem(settings["SpawnUnitCode"]);
            _pathStepLength = int.Parse(settings["FinalPathStepLength"]);
            _pathStepLeft = _pathStepLength;
            _pathLengthLeft = _pathLength;

            _spellCodes = settings["SpellCodes"].SettingsStringToCodes();
            PathStepTime =
                float.Parse(settings["FinalPathStepTime"], CultureInfo.InvariantCulture);

            DestroyAroundRange = int.Parse(settings[DestroyAroundRangeSettingsKey]);

            _factory = new BossFinalStateFactory(_context);

            // The state block must exist before canBeInvisible is computed, because that value
            // reads IsInFightingState.
            _stateBlock = new FinalBossStateBlock(this, _factory);
            _stateBlock.OnStateChanged += StateChanged;

            var canBeInvisible = !_stateBlock.IsInFightingState && AliveState == AliveState.Alive;

            var isStealth = AttributeBlock.GetAttributeValue<bool>(AttributeEnum.Stealth);
            _invisibleBlock = new InvisibleBlock(isStealth, IsStunned, IsTaunt, canBeInvisible, false, this, revealObserver, InvisibleChanged);
            _walkDirection = missionDataManager.Mission.BossWalkDirection;
            fogService.TryAddDynamicLightSource(this);

            // The boss is removed from the target observer here and is only registered again in
            // FinishChangePhase.
            _context.TargetObserver.DeleteTarget(this);
        }

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            // The mediator given to this unit must implement IInvisibleEntityEventsMediator, or
            // the cast throws; Reveal uses it afterwards.
            _invisibleEntityEventsMediator = (IInvisibleEntityEventsMediator) mediator;
        }

        public override bool CanStartDay()
        {
            // Never holds the day back, unlike a boss that waits for its cast to finish.
            return true;
        }

        public void ChangeState(IState<BossFinalStateCode> state)
        {
            _stateBlock.ChangeState(state);

            // Invisibility is allowed only outside a fighting state while alive, so it is
            // recomputed after each switch.
            _invisibleBlock.OnStateChanged(!_stateBlock.IsInFightingState && AliveState == AliveState.Alive);
        }

        public void StartWalk()
        {
            // Walks from the current tile in the direction opposite to _walkDirection, one tile at
            // a time for this step's distance, handling the area around each tile; the tiles are
            // then sent in OnStartWalking to be hidden.
            var currentPoint = Position.ToPoint();
            var listPointToHide = new HashSet<Point>();

            for (var i = 1; i <= GetPathStepDistance(); i++)
            {
                var pointDirection = _walkDirection.GetOppositeDirection().GetPointDirection() * i;
                var walkPoint = currentPoint + pointDirection;
                listPointToHide.Add(walkPoint);
                SpreadDeathInAround(walkPoint, DestroyAroundRange);
            }

            // Both counters change only after the loop, so GetPathStepDistance gives the same
            // value in the loop and here. _pathLengthLeft must be reduced before _pathStepLeft;
            // otherwise the second-to-last step would already take the remaining-length branch.
            _pathLengthLeft -= GetPathStepDistance();
            _pathStepLeft--;

            OnStartWalking?.Invoke(null, new BossFinalWalkEventArgs(listPointToHide));
        }

        public void EndWalk()
        {
            // After the final step, with _pathStepLeft at zero, no state change is made here;
            // otherwise the boss returns to aggression until the next walk.
            if (_pathStepLeft > 0)
            {
                ChangeState(_factory.GetAggressionState());
            }
        }

        public void CastCurse(IContext context, Queue<ITransaction> transactionsQueue)
        {
            // Picks a spell code at random from SpellCodes; OnCurseUsed is raised even when no
            // spell transaction could be created.
            var index = RandomHelper.TrueRnd.Next(_spellCodes.Length);
            var code = _spellCodes[index];
            
            if (SpellFactory.TryCreateSpell(code, null, null, null, context.GameDataManager, out var transaction))
            {
                transactionsQueue.Enqueue(transaction);
            }

            OnCurseUsed?.Invoke(null, EventArgs.Empty);
        }

        public void FinishChangePhase()
        {
            // The landing point is the origin offset by _pathLength tiles along _walkDirection,
            // not a point relative to the current position. The area there is handled before the
            // teleport, and the boss is then registered as a target again.
            var walkPoint = _walkDirection.GetPointDirection() * _pathLength;
            SpreadDeathInAround(walkPoint, DestroyAroundRange);
            Teleport(walkPoint.ToV2());
            _context.TargetObserver.RegisterTarget(this);
            ChangeState(_factory.GetAggressionState());
        }

        public void CreatePortals()
        {
            // Asks the portal service for _portalCount portals, using the configured spawn unit
            // code and count, then notifies listeners.
            _context.OrxPortalService.SpawnPortals(_portalCount, _spawnUnitModel.Code, _spawnUnitCount);
            OnPortalCreated?.Invoke(null, EventArgs.Empty);
        }

        public bool TryGetMoveMapDirection(out Vector3 direction)
        {
            // This unit provides no map move direction, and every call throws
            // NotSupportedException.
            throw new NotSupportedException();
        }

        private int GetPathStepDistance()
        {
            // The last step takes whatever length is left, and each earlier step takes
            // ceil(_pathLength / _pathStepLength). For example, 10 tiles over 3 steps gives 4,
            // then 4, then the remaining 2.
            if (_pathStepLeft <= 1)
            {
                return _pathLengthLeft;
            }

            return (int)Math.Ceiling((double) _pathLength / _pathStepLength);
        }

        protected override void OnUnitTargetingTicking(float gameSpeed, float deltaTime)
        {
            base.OnUnitTargetingTicking(gameSpeed, deltaTime);
            // Forwards the tick to the current state after the base work; Updated does the same
            // for frame updates.
            _stateBlock.CurrentState.TargetingTick();
        }

        protected override void Updated(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
            base.Updated(gameSpeed, deltaTime, context, transactionsQueue);
            _stateBlock.CurrentState.Update(gameSpeed, deltaTime, context, transactionsQueue);
        }

        public override void Reveal()
        {
            // The mediator is notified only when the block reports a reveal, and it may still be
            // null before SetEventsMediator runs.
            if (_invisibleBlock.TryReveal())
            {
                _invisibleEntityEventsMediator?.OnRevealed();
            }
        }

        public override void CancelReveal()
        {
            _invisibleBlock.CancelReveal();
        }

        public override void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
            base.AttributeBoolValueChanged(attributeCode, newValue, oldValue);

            _invisibleBlock.OnAttributeBoolValueChanged(attributeCode, newValue);
        }

        private void SpreadDeathInAround(Point location, int range)
        {
            // Every tile in the square range is reserved before the kill pass, and the pooled
            // array is read only up to the count the observer returns.
            var damageLocations = location.GetSquareRangeHashSet(range, false);

            foreach (var damageLocation in damageLocations)
            {
                _reserveLocationService.ReserveLocation(damageLocation, false);
            }

            var playerUnits = ArrayPool<IAttackTarget>.Shared.Rent(ListCapacity.MaxAoeTargetsCount);
            var playerTargetsCount = _targetObserver.GetPlayerTargetsByLocations(damageLocations, playerUnits);

            for (var i = 0; i < playerTargetsCount; i++)
            {
                playerUnits[i].Kill(true);
            }

            ArrayPool<IAttackTarget>.Shared.Return(playerUnits);
        }

        protected override void Disposed()
        {
            base.Disposed();
            _invisibleBlock.Dispose();
        }
    }
}
