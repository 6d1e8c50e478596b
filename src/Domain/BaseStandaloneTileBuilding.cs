/*
 * A base for buildings on a tile that act as their own attack target, target set and squad. It
 * layers target-set, buff, invisibility and element-provider blocks on top of BaseTileBuilding.
 * The constructor builds these blocks and registers with the area-effect and tick observers. It
 * joins the target observer and activates element providing only when the building is on the
 * player side. Restored, and a move onto the player side while alive, repeat that joining.
 * Destroyed undoes it and raises OnDismissed. Disposed undoes it only for a building that is still
 * alive, then disposes every block. Element changes are announced on the mission messenger.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Obstacles;
using Orx.Core.Domain.Pathfinding.TargetSets;
using Orx.Core.Domain.Services;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Orx.Core.Domain
{
    public abstract class BaseStandaloneTileBuilding : BaseTileBuilding, IAreaEffectRecipient, IEntityWithSquad, ITargetSet, IAttackTarget, ISquad, IInvisibleEntity,
        IEntityWithBuffs, IEntityToBuff, IElementProvider, ITickConsumer
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly ITargetObserver _targetObserver;
        private readonly MissionMessenger _missionMessenger;
        private readonly ITickObserver _tickObserver;

        /// <summary>
        /// Built around this building. Its OnUpdated is relayed as the building's own event, and it
        /// is told about restore, destruction and disposal.
        /// </summary>
        private readonly SingleTargetSetBlock _targetSetBlock;
        private readonly BuffBlock _buffBlock;
        private readonly InvisibleBlock _invisibleBlock;
        /// <summary>
        /// Stays null until SetEventsMediator runs, which is why Reveal uses a null-conditional
        /// call.
        /// </summary>
        private IInvisibleEntityEventsMediator _buildingEventsMediator;
        private ElementProviderBlock _elementProviderBlock;

        public Vector2 AimPosition { get; }

        /// <summary>
        /// The building serves as its own squad.
        /// </summary>
        public ISquad Squad => this;
        public List<IAttackTarget> Aims => _targetSetBlock.Aims;
        public bool IsEmpty => _targetSetBlock.IsEmpty;
        public string[] AreaBuffCodes => _buffBlock.AreaBuffCodes;
        public bool IsInvisible => _invisibleBlock.IsInvisible;
        public bool IsRevealed => _invisibleBlock.IsRevealed;

        public event Action OnInvisibleChanged;
        public event EventHandler OnUpdated;
        public event EventHandler OnDismissed;
        public event EventHandler<LocationsChangedEventArgs> OnLocationsChanged;

        /// <summary>
        /// Both accessors are empty, so handlers are never stored and this event is never raised.
        /// </summary>
        public event BuffEventHandler OnBuffAdded
        {
            add { }
            remove { }
        }

        public event BuffEventHandler OnBuffRemoved
        {
            add { }
            remove { }
        }

        protected BaseStandaloneTileBuilding(Point location, TileBuilding tileBuilding, bool isHidden, bool isNeutral,
            Element? element, IGameDataManager gameDataManager, ITargetObserver targetObserver,
            IObstacleObserver obstacleObserver, MissionStatisticService missionStatisticService,
            AreaEffectObserver areaEffectObserver, MissionMessenger missionMessenger, IPerkService perkService,
            IDamageForwardService damageForwardService, ChainHitService chainHitService, ItemService itemService,
            IBuffService buffService, IBuffFactory buffFactory, IAntiDecorationObserver antiDecorationObserver,
            IBuildingModel buildingModel, RevealObserver revealObserver, ITickObserver tickObserver, IDeathObserver deathObserver) :
            base(buildingModel.Type.GetEntityType(), location, tileBuilding, true, false, !isNeutral,
                buildingModel.IsMissionObjective, isHidden, buildingModel.Type == BuildingType.BuildingCastle ? PerkTarget.Castle : PerkTarget.Building,
                element,
                gameDataManager, obstacleObserver, missionStatisticService, missionMessenger, perkService,
                damageForwardService, chainHitService, antiDecorationObserver, buildingModel, deathObserver)
        {
            _targetObserver = targetObserver;
            _missionMessenger = missionMessenger;
            _tickObserver = tickObserver;
            _gameDataManager = gameDataManager;

            _targetSetBlock = new SingleTargetSetBlock(this);
            // The event is re-raised with the building, not the block, as the sender.
            _targetSetBlock.OnUpdated += (sender, e) => OnUpdated?.Invoke(this, e);

            // Built with the Element value present at construction. Later changes are reported
            // through ElementChanged.
            _elementProviderBlock = new ElementProviderBlock(Element, missionMessenger);

            _buffBlock = new BuffBlock(this, missionMessenger, itemService, gameDataManager, buffFactory, buffService, false);

            // Invisibility is seeded with the stealth attribute, the stun and taunt flags, and
            // whether the building is alive. InvisibleChanged forwards its notifications to
            // OnInvisibleChanged.
            var isAlive = CurrentBuildingState == BuildingState.Alive;
            var hasStealth = AttributeBlock.GetAttributeValue<bool>(AttributeEnum.Stealth);
            _invisibleBlock = new InvisibleBlock(hasStealth, IsStunned, IsTaunt, isAlive, false, this,
                revealObserver, InvisibleChanged);

            // These two registrations are unconditional, unlike the target-observer registration
            // below. Disposed removes the tick consumer again.
            areaEffectObserver.RegisterRecipient(this);
            tickObserver.RegisterTickConsumer(this);

            if (IsOnPlayerSide)
            {
                AddToObservers();
            }

            // The aim point is the obstacle's centre cell, or Position when there is no obstacle.
            // It is fixed once, at construction.
            AimPosition = Obstacle?.CenterCell.ToV2() ?? Position;
        }

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            // The cast throws if the mediator does not implement IInvisibleEntityEventsMediator.
            _buildingEventsMediator = (IInvisibleEntityEventsMediator)mediator;
        }

        public void Reveal()
        {
            // The mediator hears about a reveal only when TryReveal reports success.
            if (_invisibleBlock.TryReveal())
            {
                _buildingEventsMediator?.OnRevealed();
            }
        }

        public void CancelReveal() => _invisibleBlock.CancelReveal();

        public override void Damage(IDamageInfo damageInfo)
        {
            // Base damage is applied first. Then each entry of AddBuffOnDamage is looked up for
            // the damage source, entries whose data lookup fails are skipped, and a null array
            // adds no buffs.
            base.Damage(damageInfo);

            if (damageInfo.AddBuffOnDamage != null)
            {
                for (var i = 0; i < damageInfo.AddBuffOnDamage.Length; i++)
                {
                    if (BuffHelper.TryGetAddBuffOnDamageBuffData(damageInfo.AddBuffOnDamage[i],
                        _gameDataManager, damageInfo.DamageSource.Id, out var data))
                    {
                        AddBuff(data);
                    }
                }
            }
        }

        /// <summary>
        /// Only the buff block advances on a tick. The context and transaction queue are not used
        /// here.
        /// </summary>
        public void OnTick(float gameSpeed, float deltaTime, Transactions.IContext context, Queue<Transactions.ITransaction> transactionsQueue)
        {
            _buffBlock.OnUpdate(gameSpeed, deltaTime);
        }

        public override void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
            base.AttributeBoolValueChanged(attributeCode, newValue, oldValue);

            // Only a taunt change updates the target observer, but every bool attribute change is
            // passed to the invisibility block.
            if (attributeCode == AttributeEnum.Taunt)
            {
                _targetObserver.UpdateTargetTaunt(this);
            }

            _invisibleBlock.OnAttributeBoolValueChanged(attributeCode, newValue);
        }

        /// <summary>
        /// Only area effects that carry a perk affect the building.
        /// </summary>
        public void AreaEffectAdded(AreaEffect areaEffect)
        {
            if (areaEffect.Perk != null)
                AddPerk(areaEffect.Perk);
        }

        public void AreaEffectRemoved(AreaEffect areaEffect)
        {
            if (areaEffect.Perk != null)
                RemovePerk(areaEffect.Perk);
        }

        protected override void OnIsOnPlayerSideChanged()
        {
            // Only a move onto the player side is handled here, and only while the building is
            // alive.
            if (IsOnPlayerSide && AliveState == AliveState.Alive)
            {
                AddToObservers();
            }
        }

        protected override void ElementChanged(Element oldValue, Element newValue)
        {
            base.ElementChanged(oldValue, newValue);

            var oldCode = oldValue.Code;
            var newCode = newValue.Code;

            // The old code is checked first. A change from Neutral to any element raises Added, a
            // change to Neutral raises Removed, and any other change raises Changed with both
            // codes.
            if (oldCode == ElementCode.Neutral)
            {
                _missionMessenger.Invoke(new ElementProviderAddedEventArgs(this, newValue));
            }
            else if (newCode == ElementCode.Neutral)
            {
                _missionMessenger.Invoke(new ElementProviderRemovedEventArgs(this, oldCode));
            }
            else
            {
                _missionMessenger.Invoke(new ElementProviderChangedEventArgs(this, newCode, oldCode));
            }
        }

        protected override void OnConvertToMissionObjective()
        {
            base.OnConvertToMissionObjective();
            _targetObserver.UpdateTargetIsMissionObjective(this);
        }

        protected override void Restored()
        {
            base.Restored();

            // Restoring repeats the player-side registration, resets the target set and marks the
            // building alive for invisibility.
            if (IsOnPlayerSide)
            {
                AddToObservers();
            }

            _targetSetBlock.Restored();
            _invisibleBlock.OnStateChanged(true);
        }

        protected override void Destroyed()
        {
            base.Destroyed();

            // The building leaves the target observer and stops providing its element. It then
            // becomes not-alive for invisibility before OnDismissed is raised with
            // EventArgs.Empty.
            RemoveFromObservers();
            _targetSetBlock.Destroyed();
            _invisibleBlock.OnStateChanged(false);

            OnDismissed?.Invoke(this, EventArgs.Empty);
        }

        public void AddBuff(IBuffData buffData)
        {
            _buffBlock.AddBuff(buffData, false);
        }

        public void RemoveBuff(string buffGroupCode)
        {
            _buffBlock.RemoveBuff(buffGroupCode);
        }

        /// <summary>
        /// The buff notifications are accepted but ignored.
        /// </summary>
        public void BuffAdded(IBuff buff)
        {

        }

        public void BuffRemoved(IBuff buff)
        {

        }

        private void InvisibleChanged()
        {
            OnInvisibleChanged?.Invoke();
        }

        /// <summary>
        /// Registration as a target and element-provider activation always go together.
        /// RemoveFromObservers is the exact reverse.
        /// </summary>
        private void AddToObservers()
        {
            _targetObserver.RegisterTarget(this);
            _elementProviderBlock.Activate();
        }

        private void RemoveFromObservers()
        {
            _targetObserver.DeleteTarget(this);
            _elementProviderBlock.Deactivate();
        }

        protected override void Disposed()
        {
            base.Disposed();

            // Destroyed already calls RemoveFromObservers, so only a building that is still alive
            // is removed here.
            if (AliveState == AliveState.Alive)
            {
                RemoveFromObservers();
            }

            // The tick consumer is removed whatever the alive state, matching its unconditional
            // registration.
            _tickObserver.RemoveTickConsumer(this);

            _targetSetBlock.Dispose();
            _buffBlock.Dispose();
            _invisibleBlock.Dispose();
            _elementProviderBlock.Dispose();
        }
    }
}
