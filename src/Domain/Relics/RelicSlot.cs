/*
 * Represents one relic slot on a circle platform, placed at a fixed offset from the circle's
 * position that depends on how many slots the circle has. The slot moves through empty, reserved,
 * locked-for-delivery and installed states, and each change tells the relic slot observer which
 * list the slot belongs in. Installing a relic notifies the platform, installs the relic building
 * at the slot position, and then follows the building's destroyed and restored events to switch
 * the relic's perk off and on at the platform.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using UnityEngine;

namespace Orx.Core.Domain.Relics
{
    public class RelicSlot : BaseEntity, ITarget, IPathTarget
    {
        /// <summary>
        /// Fixed offsets from the circle position for the two- and three-slot layouts; slot index 0
        /// gets the first offset of each group.
        /// </summary>
        private static readonly Vector2 _twoSlotsTopOffset  = new Vector2(+0.35f,+0.10f);
        private static readonly Vector2 _twoSlotsBotOffset  = new Vector2(-0.30f,-0.05f);
        
        private static readonly Vector2 _threeSlotsTopOffset  =     new Vector2(+0.26f,+0.26f);
        private static readonly Vector2 _threeSlotsBotRightOffset = new Vector2(-0.30f,+0.02f);
        private static readonly Vector2 _threeSlotsBotLeftOffset  = new Vector2(+0.02f,-0.30f);
        
        private readonly IRelicSlotObserver _relicSlotObserver;
        private readonly CirclePlatform _circlePlatform;
        private readonly StaticPositionBlock _staticPositionBlock;

        /// <summary>
        /// Null until InstallRelic. The installed states read its Perk, so they must only be
        /// reached after a relic is set.
        /// </summary>
        private IRelic _relic;
        private RelicSlotState _state;

        public IRelic Relic => _relic;
        public bool IsActive => _state == RelicSlotState.InstalledActive;
        /// <summary>
        /// Holds only the cell that contains the slot position.
        /// </summary>
        public HashSet<Cell> PathCells { get; }
        public Vector2 AimPosition => _staticPositionBlock.Position;
        public Vector2 Position => _staticPositionBlock.Position;
        public event EventHandler<EventArgs> OnRelicInstalled;

        /// <summary>
        /// For two or three slots the index must be below the count, and any other slot count
        /// throws during construction; with one slot the index is ignored. A new slot registers
        /// itself as empty with the observer.
        /// </summary>
        public RelicSlot(CirclePlatform circlePlatform, IRelicSlotObserver relicSlotObserver, Vector2 circlePosition, int relicSlotIndex, int numberOfRelicSlotsInCircle)
        {
            _relicSlotObserver = relicSlotObserver;
            _circlePlatform = circlePlatform;
            var slotPosition = GetSlotPosition(circlePosition, numberOfRelicSlotsInCircle, relicSlotIndex);
            _staticPositionBlock = new StaticPositionBlock(slotPosition);
            PathCells = new HashSet<Cell> { slotPosition.ToCell() };
            _state = RelicSlotState.Empty;
            
            _relicSlotObserver.RegisterEmptySlot(this);
        }

        public void Reserve()
        {
            ChangeState(RelicSlotState.Reserved);
        }

        public void CancelReserve()
        {
            ChangeState(RelicSlotState.Empty);
        }
        
        public void LockForRelicDelivery()
        {
            // Locking removes the slot from the observer's lists, unlike Reserve, which keeps it
            // in the observer as reserved.
            ChangeState(RelicSlotState.ReservedLocked);
        }

        /// <summary>
        /// The relic is stored first because entering InstalledActive reads its perk. The platform
        /// is told of the install and the perk is activated; then the building moves into the slot
        /// and becomes Installed. Only after that are the destroyed and restored events subscribed
        /// and OnRelicInstalled raised.
        /// </summary>
        public void InstallRelic(IRelic relic)
        {
            _relic = relic;
            _circlePlatform.RelicInstalledInSlot(Id);
            
            ChangeState(RelicSlotState.InstalledActive);
            _relic.RelicBuilding.Install(Position);

            _relic.RelicBuilding.OnDestroyed += OnRelicBuildingDestroyed;
            _relic.RelicBuilding.OnRestored += OnRelicBuildingRestored;
            
            OnRelicInstalled?.Invoke(this, EventArgs.Empty);
        }

        private void OnRelicBuildingRestored(object sender, EventArgs e)
        {
            // Restoring the building reactivates the perk and removes the slot from the observer
            // again, the same as a first install.
            ChangeState(RelicSlotState.InstalledActive);
        }

        private void OnRelicBuildingDestroyed(object sender, EventArgs e)
        {
            // A destroyed building keeps its relic in the slot; only the perk is deactivated and
            // IsActive turns false.
            ChangeState(RelicSlotState.InstalledInactive);
        }

        private void ChangeState(RelicSlotState state)
        {
            // Only the empty, reserved, locked and installed-active states touch the observer.
            // Installed-inactive only deactivates the perk, leaving the slot out of the observer's
            // lists.
            _state = state;
            
            switch (state)
            {
                case RelicSlotState.Empty:
                    _relicSlotObserver.RegisterEmptySlot(this);
                    break;
                case RelicSlotState.Reserved:
                    _relicSlotObserver.MoveToReserve(this);
                    break;
                case RelicSlotState.ReservedLocked:
                    _relicSlotObserver.RemoveSlot(this);
                    break;
                case RelicSlotState.InstalledActive:
                    _circlePlatform.RelicSlotActivated(_relic.Perk);
                    _relicSlotObserver.RemoveSlot(this);
                    break;
                case RelicSlotState.InstalledInactive:
                    _circlePlatform.RelicSlotDeactivated(_relic.Perk);
                    break;
            }
        }

        /// <summary>
        /// For example, with three slots and index 1, the slot sits at circlePosition plus (-0.30,
        /// 0.02); with one slot it sits on the circle position itself.
        /// </summary>
        private static Vector2 GetSlotPosition(Vector2 circlePosition, int numberOfRelicSlotsInCircle, int relicSlotIndex)
        {
            switch (numberOfRelicSlotsInCircle)
            {
                case 1:
                    return circlePosition;
                case 2:
                    switch (relicSlotIndex)
                    {
                        case 0:
                            return circlePosition + _twoSlotsTopOffset;
                        case 1:
                            return circlePosition + _twoSlotsBotOffset;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                case 3:
                    switch (relicSlotIndex)
                    {
                        case 0:
                            return circlePosition + _threeSlotsTopOffset;
                        case 1:
                            return circlePosition + _threeSlotsBotRightOffset;
                        case 2:
                            return circlePosition + _threeSlotsBotLeftOffset;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        protected override void Disposed()
        {
            base.Disposed();

            // Events are subscribed only in InstallRelic, so a slot that never received a relic
            // has nothing to unsubscribe.
            if (_relic != null)
            {
                _relic.RelicBuilding.OnDestroyed -= OnRelicBuildingDestroyed;
                _relic.RelicBuilding.OnRestored -= OnRelicBuildingRestored;
            }
        }

        /// <summary>
        /// IsActive is true only for InstalledActive; Reserved and ReservedLocked both count as not
        /// active.
        /// </summary>
        private enum RelicSlotState
        {
            Empty,
            Reserved,
            InstalledActive,
            InstalledInactive,
            ReservedLocked
        }
    }
}
