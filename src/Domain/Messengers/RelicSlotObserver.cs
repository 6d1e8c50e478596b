/*
 * Tracks relic slots in two sets, empty and reserved. A slot enters the empty set through
 * RegisterEmptySlot, can move to the reserved set through MoveToReserve, and leaves both through
 * RemoveSlot. Lookups return any slot or the nearest empty one.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Relics;
using UnityEngine;

namespace Orx.Core.Domain.Messengers
{
    public class RelicSlotObserver : IRelicSlotObserver
    {
        private readonly HashSet<RelicSlot> _emptyRelicSlots;
        private readonly HashSet<RelicSlot> _reservedRelicSlots;

        public bool HasEmptySlots => _emptyRelicSlots.Count > 0;
        public bool HasReservedSlots => _reservedRelicSlots.Count > 0;

        public RelicSlotObserver()
        {
            _emptyRelicSlots = new HashSet<RelicSlot>();
            _reservedRelicSlots = new HashSet<RelicSlot>();
        }

        public void RegisterEmptySlot(RelicSlot relicSlot)
        {
            _emptyRelicSlots.Add(relicSlot);
        }

        /// <summary>
        /// Does nothing unless the slot is currently in the empty set, so a slot that was never
        /// registered as empty cannot become reserved.
        /// </summary>
        public void MoveToReserve(RelicSlot relicSlot)
        {
            if (!_emptyRelicSlots.Remove(relicSlot))
            {
                return;
            }

            _reservedRelicSlots.Add(relicSlot);
        }

        /// <summary>
        /// Drops the slot from whichever set holds it; it is harmless if the slot is in neither.
        /// </summary>
        public void RemoveSlot(RelicSlot relicSlot)
        {
            _emptyRelicSlots.Remove(relicSlot);
            _reservedRelicSlots.Remove(relicSlot);
        }

        /// <summary>
        /// Scans every empty slot linearly; the result is null when there are none. Because the
        /// comparison is strict, the first slot found wins a tie.
        /// </summary>
        public RelicSlot GetNearestEmptyRelicSlot(Common.Point location)
        {
            RelicSlot slot = null;
            float closestDistance = float.MaxValue;
            Vector2 position = location.ToV2();
            foreach (var relicSlot in _emptyRelicSlots)
            {
                var distance = Vector2.Distance(position, relicSlot.Position);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    slot = relicSlot;
                }
            }

            return slot;
        }

        public RelicSlot GetEmptyRelicSlot()
        {
            // Gives an arbitrary element in the set's enumeration order, or null when the set is
            // empty.
            return _emptyRelicSlots.FirstOrDefault();
        }

        public RelicSlot GetReservedRelicSlot()
        {
            return _reservedRelicSlots.FirstOrDefault();
        }
    }
}
