/*
 * Keeps the item codes held during a mission, in the order added, and tells the messenger when one
 * is added or removed; type lookups resolve each code through the game data item table.
 */
using JetBrains.Annotations;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.Services
{
    public class ItemService
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IGameDataManager _gameDataManager;

        public List<string> MissionItems { get; }

        public ItemService(MissionMessenger missionMessenger, [NotNull] IGameDataManager gameDataManager)
        {
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;
            MissionItems = new List<string>(ListCapacity.ItemsCapacity);
        }

        public void AddItem(string itemCode)
        {
            var itemModel = _gameDataManager.Items.GetItem(itemCode);
            // Items with DisableStack are kept at most once; other items may appear several times,
            // one entry per copy.
            if (itemModel.DisableStack && MissionItems.Contains(itemCode))
                return;

            MissionItems.Add(itemCode);
            _missionMessenger.ItemAdded(itemCode);
        }

        public void UseItem(string itemCode)
        {
            try
            {
                // List.Remove takes out only the first matching entry, so one copy of a stacked
                // item is used per call.
                MissionItems.Remove(itemCode);
            }
            catch (KeyNotFoundException)
            {
                throw new ApplicationException($"ItemService: Item {itemCode} does not exist!");
            }

            _missionMessenger.ItemRemoved(itemCode);
        }

        public void UseItemByType(ItemType itemType)
        {
            var item = GetItemByType(itemType);
            UseItem(item.Code);
        }

        public bool HasItemOfType(ItemType itemType)
        {
            var item = GetItemByType(itemType);
            return item != null;
        }

        /// <summary>
        /// Returns the first held item of that type in insertion order, or null when none is held.
        /// </summary>
        public ItemModel GetItemByType(ItemType itemType)
        {
            var equippedItems = MissionItems.Select(x => _gameDataManager.Items.GetItem(x)).FirstOrDefault(x => x.Type == itemType);
            return equippedItems;
        }
       
        /// <summary>
        /// Lazily evaluated: the list is read again each time the result is enumerated, so later
        /// adds and uses show up.
        /// </summary>
        public IEnumerable<ItemModel> GetItemsByType(ItemType itemType)
        {
            return MissionItems
                .Select(x => _gameDataManager.Items.GetItem(x))
                .Where(x => x.Type == itemType);
        }
    }
}
