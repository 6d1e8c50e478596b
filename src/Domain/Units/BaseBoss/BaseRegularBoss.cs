/*
 * A regular boss unit that is taken out of its squad and out of the target observer when it is
 * built, then driven by a state block. The block's current state runs after the base class on
 * every update and targeting tick. Hiding removes the boss's own light, picks and reserves a new
 * preparing corner and lights that corner with a separate light source. Unhiding teleports the
 * boss to the corner and swaps the corner light back for its own. Health stages are kept as a
 * minimum-health floor, and units announced by the mission messenger are tracked in SpawnedUnits
 * until they die.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.BaseBoss.States;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.Domain.Units.BaseBoss
{
    public abstract class BaseRegularBoss : BaseBossUnit, IRegularBossUnit
    {
        public event BossHidedEventHandler OnHided;
        public event BossHidedEventHandler OnUnHided;

        private readonly RegularBossStateBlock _stateBlock;
        public Corner PreparingCorner { get; private set; }
        public int MinHealthToNextStage { get; private set; }
        /// <summary>
        /// Null until a preparing corner has been chosen; after that it is the corner's connected
        /// points.
        /// </summary>
        public override Point[] AdditionalAntiFogPoints => PreparingCorner?.GetConnectedLocation();
        private LightSource _preparingLightSource;
        public IRegularBossState CurrentState => (IRegularBossState) _stateBlock.CurrentState;
        public readonly RegularBossStateContext Context;
        public List<IUnit> SpawnedUnits { get; }

        public override bool IsInvisible => false;

        /// <summary>
        /// Reveal is not supported for this boss: reading IsRevealed, calling Reveal or calling
        /// CancelReveal all throw NotSupportedException.
        /// </summary>
        public override bool IsRevealed => throw new NotSupportedException();

        public override void Reveal()
        {
            throw new NotSupportedException();
        }

        public override void CancelReveal()
        {
            throw new NotSupportedException();
        }

        protected BaseRegularBoss(IUnitData unitData, Vector2 position, IUnitSquad unitSquad,
            MissionMessenger missionMessenger,
            IGameDataManager gameDataManager, ITargetObserver targetObserver,
            MissionStatisticService missionStatisticService, ReserveLocationService reserveLocationService,
            FogService fogService, BossService bossService, ItemService itemService,
            IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService,
            IBuffService buffService, IBuffFactory buffFactory, OrxService orxService, ITickObserver tickObserver,
            IDeathObserver deathObserver) : base(unitData, position,
            unitSquad, missionMessenger, gameDataManager, targetObserver,
            missionStatisticService, itemService, perkService, damageForwardService, chainHitService, buffService,
            buffFactory, tickObserver, deathObserver)
        {
            // The boss leaves the squad it was created with, but that squad is still handed to the
            // context below for the states to use.
            unitSquad.RemoveUnit(this);
            Context = new RegularBossStateContext(this, unitSquad, orxService, targetObserver, bossService,
                missionMessenger, reserveLocationService, fogService, perkService);
            // Uses the observer stored in Context, so this must come after the context is created.
            Context.TargetObserver.DeleteTarget(this);
            // BossUnitsSpawned writes to SpawnedUnits, which is only assigned at the end of this
            // constructor, so no spawn event may arrive while the constructor runs.
            missionMessenger.OnBossUnitsSpawned += BossUnitsSpawned;
            var stateFactory = RegularBossHelper.GetStateFactoryForRegularBoss(this, Context);
            // The state factory and the block both depend on Context, so the context must exist
            // before these two steps.
            _stateBlock = new RegularBossStateBlock(this, stateFactory);
            _stateBlock.OnStateChanged += StateChanged;
            SpawnedUnits = new List<IUnit>();
        }

        public void ChangeState(IRegularBossState state)
        {
            _stateBlock.ChangeState(state);
        }

        /// <summary>
        /// Order matters: the boss's light is removed and the next corner is reserved before the
        /// subclass hook and the OnHided subscribers run, so both see the new PreparingCorner.
        /// </summary>
        public void Hide()
        {
            HideInner();
            Hided();
            OnHided?.Invoke();
        }

        protected abstract void Hided();

        /// <summary>
        /// Expects PreparingCorner to be already set by an earlier Hide or UpdateCornerToNextJump,
        /// because the boss teleports straight to it.
        /// </summary>
        public void UnHide()
        {
            UnHideInner();
            UnHided();
            OnUnHided?.Invoke();
        }

        protected abstract void UnHided();

        private void HideInner()
        {
            Context.FogService.TryRemoveDynamicLightSource(this);
            UpdateCornerToNextJump();
        }

        private void UnHideInner()
        {
            Teleport(PreparingCorner.ToV2());
            // The corner light is dropped and the boss's own light is added back, which reverses
            // the light swap done while hiding.
            Context.FogService.TryRemoveDynamicLightSource(_preparingLightSource);
            Context.FogService.TryAddDynamicLightSource(this);
        }

        /// <summary>
        /// When the boss service has no free corner, this returns early: the current corner, its
        /// reservations and its light all stay as they are. Otherwise the old corner is released,
        /// the new one is lit and announced, and each of its connected points is reserved.
        /// </summary>
        public void UpdateCornerToNextJump()
        {
            var corner = GetPreparingCorner();
            if (corner == null)
            {
                return;
            }

            ChangePreparingCorner(corner);
            var connectedPoints = corner.GetConnectedLocation();
            // The light is anchored on the first connected point, so a chosen corner needs at
            // least one connected point.
            _preparingLightSource = new LightSource(AntiFogRange, connectedPoints[0], connectedPoints);
            Context.FogService.TryAddDynamicLightSource(_preparingLightSource);
            Context.MissionMessenger.BossCornerReserved(PreparingCorner);
            foreach (var point in connectedPoints)
            {
                Context.ReserveLocationService.ReserveLocation(point, false);
            }
        }

        /// <summary>
        /// Only swaps the corner and releases the old one. Callers that use it directly get no
        /// light and no reservation for the new corner.
        /// </summary>
        public void ChangePreparingCorner(Corner corner)
        {
            ReleaseCurrentPreparingCorner();
            PreparingCorner = corner;
        }

        private void ReleaseCurrentPreparingCorner()
        {
            // With no current corner there is nothing to release, so the first call does nothing
            // here.
            if (PreparingCorner != null)
            {
                Context.MissionMessenger.BossCornerReleased(PreparingCorner);
                foreach (var point in PreparingCorner.GetConnectedLocation())
                {
                    Context.ReserveLocationService.ReleaseLocation(point);
                }
            }
        }

        /// <summary>
        /// Virtual so that subclasses can pick corners in another way. A null result makes
        /// UpdateCornerToNextJump a no-op.
        /// </summary>
        public virtual Corner GetPreparingCorner()
        {
            return Context.BossService.GetFreePositionOnEvenSizeBoss(null);
        }

        /// <summary>
        /// Example: HealthPercentOnStep "25", Health 1000 and CurrentHealth 900 give 900 -
        /// ceil(250) = 650, which becomes the floor. With CurrentHealth 200 the result is -50: that
        /// value is stored, but the floor is cleared. A missing or non-integer setting makes
        /// int.Parse throw.
        /// </summary>
        public void SetNextMinHealthStage()
        {
            var healthPercentOnStep = int.Parse(Context.BossService.BossModel.Settings["HealthPercentOnStep"]);
            var nextMinHealthStage = CurrentHealth - Mathf.CeilToInt(Health / 100f * healthPercentOnStep);
            MinHealthToNextStage = nextMinHealthStage;
            if (nextMinHealthStage > 0)
            {
                SetMinHealth(nextMinHealthStage);
            }
            else
            {
                ClearMinHealth();
            }
        }

        protected virtual void BossUnitsSpawned(IOrxUnit[] units)
        {
            // Each reported unit is added and subscribed once per report, so the same unit
            // reported twice is listed and subscribed twice.
            foreach (var unit in units)
            {
                SpawnedUnits.Add(unit);
                unit.OnDestroyed += SpawnedUnitOnDestroy;
            }
        }

        protected virtual void SpawnedUnitOnDestroy(object sender, EventArgs e)
        {
            // Units destroyed without being Dead stay in the list and stay subscribed.
            if (sender is IUnit unit && unit.AliveState == AliveState.Dead)
            {
                SpawnedUnits.Remove(unit);
                unit.OnDestroyed -= SpawnedUnitOnDestroy;
            }
        }

        protected override void OnUnitTargetingTicking(float gameSpeed, float deltaTime)
        {
            // The base targeting runs first, then the current state reacts to its result.
            base.OnUnitTargetingTicking(gameSpeed, deltaTime);
            _stateBlock.CurrentState.TargetingTick();
        }

        protected override void Updated(float gameSpeed, float deltaTime, IContext context,
            Queue<ITransaction> transactionsQueue)
        {
            // The state's update gets the same time values and the same transaction queue right
            // after the base update.
            base.Updated(gameSpeed, deltaTime, context, transactionsQueue);
            _stateBlock.CurrentState.Update(gameSpeed, deltaTime, context, transactionsQueue);
        }
    }
}
