/*
 * Tracks relic slots as empty or reserved: slots are registered as empty, moved to reserve or
 * removed, and are looked up nearest to a point or without a location.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Relics;

namespace Orx.Core.Domain.Messengers
{
    public interface IRelicSlotObserver
    {
        bool HasEmptySlots { get; }
        bool HasReservedSlots { get; }
        void RegisterEmptySlot(RelicSlot relicSlot);
        void MoveToReserve(RelicSlot relicSlot);
        void RemoveSlot(RelicSlot relicSlot);
        RelicSlot GetNearestEmptyRelicSlot(Point location);
        RelicSlot GetEmptyRelicSlot();
        RelicSlot GetReservedRelicSlot();
    }
}
