/*
 * Models a unit that shuttles between a trading post and its home bazaar. Movement decisions go to
 * a CaravanStateBlock that the constructor builds and that the base unit's tick hooks drive.
 * IsLoaded is the shared flag: Load sets it, while UnloadToBazaar and Restored clear it.
 * GetDestinationPosition and the caravan state factory read it to pick the next leg. The block's
 * state changes are re-raised as OnStateChanged with the unit as sender. The unit reports itself
 * as not invisible, and the reveal members throw.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Blocks.ColliderBlocks;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.Domain.Units.Caravan
{
    public sealed class CaravanUnit : BaseUnit
    {
        public event EventHandler<StateChangedEventArgs> OnStateChanged;
        public event Action OnUnloadToBazaar;

        private readonly ITradingPost _homeBaseBazaar;
        private readonly ITradingPost _tradingPost;
        private readonly IUnitStateBlock _stateBlock;
        private readonly StatelessColliderBlock _colliderBlock;


        public bool IsLoaded { get; private set; }
        public float SecondsToUnload
        {
            get
            {
                // Divides 60 by the bazaar's UnloadTimeRpm attribute, so a value of 12 gives 60 /
                // 12 = 5. A value of exactly zero returns 0 instead of dividing by zero.
                float unloadTimeRpm = _homeBaseBazaar.GetAttributeValue<float>(AttributeEnum.UnloadTimeRpm);
                if (unloadTimeRpm != 0)
                {
                    return 60 / unloadTimeRpm;
                }
                return 0;
            }
        }
        public IState CurrentState => _stateBlock.CurrentState;

        public override bool IsInvisible => false;

        /// <summary>
        /// Reading IsRevealed throws NotSupportedException, as do Reveal and CancelReveal, so code
        /// that handles units generically must not call these on a caravan.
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


        public CaravanUnit
        (
            ITradingPost bazaar,
            ITradingPost tradingPost,
            IUnitData unitData, 
            Vector2 position, 
            IUnitSquad unitSquad,
            MissionMessenger missionMessenger,
            IGameDataManager gameDataManager,
            ITargetObserver targetObserver,
            PathService pathService,
            MissionStatisticService missionStatisticService,
            ItemService itemService,
            IPerkService perkService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            IBuffFactory buffFactory,
            IBuffService buffService,
            ITickObserver tickObserver,
            IDeathObserver deathObserver
        ) : base
        (
            unitData,
            position,
            unitSquad,
            canRestore: true,
            true,
            null,
            missionMessenger,
            gameDataManager,
            targetObserver,
            missionStatisticService,
            itemService,
            perkService,
            damageForwardService,
            chainHitService,
            buffService,
            buffFactory,
            tickObserver,
            deathObserver,
            null
        )
        {
            // Both trading posts are stored for GetDestinationPosition and for SecondsToUnload.
            // The same posts are also handed to the state block so that its states can path to
            // either one.
            _homeBaseBazaar = bazaar;
            _tradingPost = tradingPost;
            _stateBlock = new CaravanStateBlock
            (
                this,
                bazaar,
                tradingPost,
                AttributeBlock,
                gameDataManager,
                pathService,
                missionMessenger
            );
            // Every state change in the block is forwarded through StateBlockOnStateChanged, so
            // listeners only need to subscribe to the unit.
            _stateBlock.OnStateChanged += StateBlockOnStateChanged;
            
            // InitObstacleColliderIsActive seeds the unit with the collider block's starting
            // ObstacleColliderIsActive value, so the unit and the block begin in agreement. Later
            // changes reach the unit through the SetIsObstacleColliderActive callback.
            _colliderBlock = new StatelessColliderBlock(SetIsObstacleColliderActive, true);
            InitObstacleColliderIsActive(_colliderBlock.ObstacleColliderIsActive);
        }


        public bool TryGetMoveMapDirection(out Vector3 direction)
        {
            // The direction comes from whatever caravan state is current. The bool result says
            // whether that state supplied one.
            return _stateBlock.TryGetMoveMapDirection(out direction);
        }

        public void UnloadToBazaar()
        {
            // IsLoaded is cleared before OnUnloadToBazaar is raised. Handlers therefore already
            // see an empty caravan, with GetDestinationPosition pointing at the trading post.
            Unload();
            OnUnloadToBazaar?.Invoke();
        }

        public void Load()
        {
            IsLoaded = true;
        }

        private void Unload()
        {
            IsLoaded = false;
        }

        public Point GetDestinationPosition()
        {
            // An empty caravan heads to the trading post to load, and a loaded one heads back to
            // the home bazaar.
            if (!IsLoaded)
            {
                return _tradingPost.Location;
            }

            return _homeBaseBazaar.Location;
        }
        
        protected override void AddBuffOnDamage(IBuffData buffData)
        {
            // Buffs carried by incoming damage are applied immediately through AddBuff.
            AddBuff(buffData);
        }

        protected override void OnUnitTargetingTicking(float gameSpeed, float deltaTime)
        {
            // The base targeting tick runs first, so the current state reacts to targeting data
            // that has already been updated.
            base.OnUnitTargetingTicking(gameSpeed, deltaTime);
            _stateBlock.OnTargetingTick();
        }

        protected override void Updated(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
            base.Updated(gameSpeed, deltaTime, context, transactionsQueue);
            // The base update runs before the state's tick, and the state receives the same
            // transaction queue to add to.
            _stateBlock.OnTick(gameSpeed, deltaTime, context, transactionsQueue);
        }

        protected override void Restored()
        {
            base.Restored();
            // After a restore, the collider block is notified and the caravan is emptied. It
            // therefore restarts on the leg toward the trading post.
            _colliderBlock.OnRestored();
            Unload();
        }

        protected override void Destroyed()
        {
            base.Destroyed();
            _colliderBlock.OnDestroyed();
        }

        private void StateBlockOnStateChanged(object sender, StateChangedEventArgs eventArgs)
        {
            OnStateChanged?.Invoke(this, eventArgs);
        }

        protected override void Disposed()
        {
            base.Disposed();
            // The state block is disposed after base disposal, so no further ticks reach it
            // through this unit.
            _stateBlock.Dispose();
        }
    }
}
