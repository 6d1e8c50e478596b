/*
 * A castle part is one building tile of a castle that serves as an attack target and an
 * area-effect provider. From creation it acts as its own squad with a single-target set block.
 * When construction finishes or UpdateCastle runs, the owning castle becomes the squad, the block
 * is dropped and OnDismissed fires. It registers with the target observer on creation and on
 * restoration, and leaves it on destruction, or on disposal while still alive. Area-effect
 * activation is announced on construction finish and restoration when the effect is active, and
 * deactivation is announced on destruction unless the part is still under construction.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Pathfinding.TargetSets;
using Orx.Core.Domain.Services;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Orx.Core.Domain
{
    public class CastlePart : StructurePart<Castle>, ICastlePart, IStructurePart, ISquad, IAreaEffectProvider
    {
        /// <summary>
        /// This becomes null once the castle takes over as squad; after that, Aims and IsEmpty
        /// throw NotSupportedException.
        /// </summary>
        private SingleTargetSetBlock _targetSetBlock;

        private readonly IGameDataManager _gameDataManager;
        private readonly ITargetObserver _targetObserver;
        private readonly AreaEffectProviderBlock _areaEffectProviderBlock;

        /// <summary>
        /// These are the building model's sides rotated by the tile rotation, computed once in the
        /// constructor.
        /// </summary>
        private readonly Direction[] _sides;
        private ISquad _squad;
        public ISquad Squad => _squad;

        public AreaEffect AreaEffect => _areaEffectProviderBlock.AreaEffect;
        public HashSet<Point> AreaEffectLocations => _areaEffectProviderBlock.AreaEffectLocations;
        /// <summary>
        /// The area effect counts as active only while the part is alive and not under
        /// construction.
        /// </summary>
        public bool HasActiveAreaEffect => AliveState == AliveState.Alive && !IsInConstruction;
        
        public Vector2 AimPosition { get; }

        public List<IAttackTarget> Aims => _targetSetBlock?.Aims ?? throw new NotSupportedException();
        public bool IsEmpty => (_targetSetBlock ?? throw new NotSupportedException()).IsEmpty;
        
        public Direction[] Sides => _sides;
        public IRestoreProvider RestoreProvider => null;

        public bool IsInvisible => false;
        /// <summary>
        /// Reveal is not supported for castle parts, so reading IsRevealed throws as well.
        /// </summary>
        public bool IsRevealed => throw new NotSupportedException();
        public event Action OnInvisibleChanged;

        public event EventHandler OnUpdated;
        public event EventHandler OnDismissed;
        public event EventHandler OnAreaEffectActivated;
        public event EventHandler OnAreaEffectDeactivated;
        /// <summary>
        /// Subscriptions are forwarded to the provider block's own event, so the handlers are
        /// stored on the block rather than on this part.
        /// </summary>
        public event EventHandler<LocationsChangedEventArgs> OnAreaEffectLocationsChanged
        {
            add => _areaEffectProviderBlock.OnAreaEffectChanged += value;
            remove => _areaEffectProviderBlock.OnAreaEffectChanged -= value;
        }

        public CastlePart(Point location, TileBuilding tileBuilding, IGameDataManager gameDataManager, ITargetObserver targetObserver,
            IObstacleObserver obstacleObserver, MissionStatisticService missionStatisticService,
            IMissionDataManager missionDataManager, AreaEffectObserver areaEffectObserver, MissionMessenger missionMessenger, IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService, IAntiDecorationObserver antiDecorationObserver, IDeathObserver deathObserver) 
            : base(EntityType.CastlePart, location, tileBuilding, PerkTarget.Castle, gameDataManager, obstacleObserver, missionStatisticService, missionMessenger, perkService, damageForwardService, chainHitService, antiDecorationObserver, deathObserver)
        {
            _gameDataManager = gameDataManager;
            _targetObserver = targetObserver;

            // The part starts as its own squad until the castle replaces it through ReplaceSquad.
            _squad = this;
            targetObserver.RegisterTarget(this);

            _areaEffectProviderBlock = new AreaEffectProviderBlock(this, missionDataManager, perkService, missionMessenger);

            _targetSetBlock = new SingleTargetSetBlock(this);
            // Block updates are re-raised as this part's OnUpdated, with the part rather than the
            // block as sender.
            _targetSetBlock.OnUpdated += TargetSetBlockOnUpdated();

            _sides = tileBuilding.Rotation.RotateDirections(BuildingModel.Sides);
            areaEffectObserver.RegisterProvider(this);
            // The part is aimed at the obstacle's centre cell when it has an obstacle, otherwise
            // at its own position.
            AimPosition = Obstacle?.CenterCell.ToV2() ?? Position;
        }

        public void Reveal()
        {
            throw new NotSupportedException();
        }

        public void CancelReveal()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The structure is swapped first so that ReplaceSquad and ConvertToMissionObjective both
        /// act on the new castle.
        /// </summary>
        public void UpdateCastle(Castle newCastle, bool isMissionObjective)
        {
            Structure = newCastle;
            ReplaceSquad(newCastle);

            if (isMissionObjective)
            {
                ConvertToMissionObjective();
            }
        }

        protected override void OnConstructionFinished(bool isMissionObjective)
        {
            base.OnConstructionFinished(isMissionObjective);

            // Once construction completes, the owning castle takes over as the squad and the
            // per-part target block is dropped.
            ReplaceSquad(Structure);
            if (HasActiveAreaEffect)
            {
                OnAreaEffectActivated?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnConvertToMissionObjective()
        {
            base.OnConvertToMissionObjective();
            // The observer is told so that its target data reflects the new mission-objective
            // status.
            _targetObserver.UpdateTargetIsMissionObjective(this);
        }

        /// <summary>
        /// Each AddBuffOnDamage entry is turned into buff data keyed by the damage source id, and
        /// every entry that resolves is applied to the whole castle rather than to this part;
        /// nothing is applied when Structure is null.
        /// </summary>
        public override void Damage(IDamageInfo damageInfo)
        {
            base.Damage(damageInfo);

            if (damageInfo.AddBuffOnDamage != null)
            {
                for (int i = 0; i < damageInfo.AddBuffOnDamage.Length; i++)
                {
                    if (BuffHelper.TryGetAddBuffOnDamageBuffData(
                        damageInfo.AddBuffOnDamage[i],
                        _gameDataManager,
                        damageInfo.DamageSource.Id,
                        out IBuffData buffData))
                    {
                        Structure?.AddBuff(buffData);
                    }
                }
            }
        }

        private EventHandler TargetSetBlockOnUpdated()
        {
            return (sender, e) => OnUpdated?.Invoke(this, e);
        }

        /// <summary>
        /// OnDismissed is raised on every call, even when the block was already cleared by an
        /// earlier call.
        /// </summary>
        private void ReplaceSquad(Castle newCastle)
        {
            _squad = newCastle;

            if (_targetSetBlock != null)
            {
                _targetSetBlock.OnUpdated -= TargetSetBlockOnUpdated();
                _targetSetBlock = null;
            }
            OnDismissed?.Invoke(this, EventArgs.Empty);
        }

        public override void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
            base.AttributeBoolValueChanged(attributeCode, newValue, oldValue);
            
            // Only taunt changes need the target observer updated; other bool attributes stop at
            // the base handling.
            if (attributeCode == AttributeEnum.Taunt)
            {
                _targetObserver.UpdateTargetTaunt(this);
            }
        }

        /// <summary>
        /// On restore, the castle is notified, the part re-registers as a target, the block (if
        /// any) is restored, and area-effect activation is announced again when it applies.
        /// </summary>
        protected override void Restored()
        {
            base.Restored();
            
            Structure?.OnCastlePartRestored();
            _targetObserver.RegisterTarget(this);
            _targetSetBlock?.Restored();
            if (HasActiveAreaEffect)
            {
                OnAreaEffectActivated?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void Destroyed()
        {
            base.Destroyed();
            RemoveFromObservers();
            _targetSetBlock?.Destroyed();
            // Alive state is not checked here because the part has just been destroyed; only parts
            // past construction had an active effect to deactivate.
            if (!IsInConstruction)
            {
                OnAreaEffectDeactivated?.Invoke(this, EventArgs.Empty);
            }
        }

        private void RemoveFromObservers()
        {
            _targetObserver.DeleteTarget(this);
        }

        public override string ToString()
        {
            return $"{GetType().Name}: EntityId={Id}, Location={Location}, IsAlive={AliveState}";
        }

        protected override void Disposed()
        {
            base.Disposed();

            // Destroyed parts were already removed in Destroyed, so only a still-alive part is
            // removed here.
            if (AliveState == AliveState.Alive)
            {
                RemoveFromObservers();
            }

            if (_targetSetBlock != null)
            {
                _targetSetBlock.OnUpdated -= TargetSetBlockOnUpdated();
            }
        }
    }
}
