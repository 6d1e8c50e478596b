/*
 * Installs relics from relic wonders still standing in the field into the player's free relic
 * slots, nearest to the origin first, up to the amount set in the spell settings. Slots come from
 * the relic slot observer, empty ones before reserved ones. The loop stops as soon as no slot is
 * left, and processing succeeds whether or not any relic was installed.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Relics;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class HolidaySageSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public HolidaySageSpell(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, 
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // This check runs before the settings are parsed or the wonders queried, so with no
            // usable slot the spell does nothing.
            if (!context.RelicSlotObserver.HasEmptySlots && !context.RelicSlotObserver.HasReservedSlots)
            {
                return true;
            }
            var relicsToCollect = int.Parse(_spellModel.Settings["RelicsAmountToCollect"]);
            // Wonders of type Relic are cast to RelicWonder, so only RelicWonder instances may use
            // that type. ToList fixes the selection before installing changes any wonder. For
            // example, five eligible relics and a setting of 2 pick the two closest to
            // Vector2.zero.
            var nearestRelicWonders = context.WonderService.Wonders
                .Where(x => x.Type == WonderType.Relic)
                .Select(x => (RelicWonder)x).Where(x => !x.RelicBuilding.BeingCollected)
                .Where(x => x.RelicBuilding.State == RelicBuildingState.StandingInField)
                .OrderBy(x => Vector2.Distance(x.Position, Vector2.zero)).Take(relicsToCollect)
                .ToList();
            foreach (var relicWonder in nearestRelicWonders)
            {
                if (!TryGetEmptyOrReservedRelicSlot(context.RelicSlotObserver, out var relicSlot))
                {
                    return true;
                }
                relicSlot.InstallRelic(relicWonder.Relic);
                relicWonder.RelicInstalled();
            }
            return true;
        }

        private static bool TryGetEmptyOrReservedRelicSlot(IRelicSlotObserver relicSlotObserver, out RelicSlot relicSlot)
        {
            relicSlot = null;
            if (!relicSlotObserver.HasEmptySlots && !relicSlotObserver.HasReservedSlots)
            {
                return false;
            }
            // Empty slots win over reserved ones when both exist.
            relicSlot = relicSlotObserver.HasEmptySlots ? relicSlotObserver.GetEmptyRelicSlot() : relicSlotObserver.GetReservedRelicSlot();
            return true;
        }
    }
}
