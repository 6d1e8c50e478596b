/*
 * Keeps the mission's active statuses keyed by code and reports each add, update and removal
 * through the mission messenger. Static statuses add up counts across calls, dynamic ones are
 * overwritten with the given quantity, and removal either lowers the quantity or drops the status
 * entirely. New statuses are built from the game data's status model for the code.
 */
using System.Collections.Generic;
using Orx.Core.GameData;

namespace Orx.Core.Domain.Messengers
{
    public class StatusObserver
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IGameDataManager _gameDataManager;
        /// <summary>
        /// Entries are added under the new Status's Code but looked up by the statusCode argument,
        /// so the two must match for later updates and removals to find the entry.
        /// </summary>
        public Dictionary<string, Status> MissionStatuses { get; }

        public StatusObserver(MissionMessenger missionMessenger, IGameDataManager gameDataManager)
        {
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;
            MissionStatuses = new Dictionary<string, Status>();
        }

        /// <summary>
        /// Умеет добавлять новый темпоральный статус, а также увеличивать колличество уже существующего
        /// </summary>
        /// <param name="statusCode">Код темпорального статуса</param>
        public void AddStaticStatus(string statusCode, int count, string statusDescription = null)
        {
            if (MissionStatuses.TryGetValue(statusCode, out Status existingStatus))
            {
                // Adds to the current quantity: an existing 2 plus a count of 3 becomes 5.
                existingStatus.ChangeQuantity(existingStatus.Quantity + count);
                _missionMessenger.StatusUpdated(existingStatus);
            }
            else AddNewStatus(statusCode, count, statusDescription);
        }

        /// <summary>
        /// Умеет обновлять количество существующего цикличного стейта, а также добавлять новый цикличный стейт
        /// </summary>
        public void UpdateDynamicStatus(string statusCode, int quantity)
        {
            if (MissionStatuses.TryGetValue(statusCode, out Status existingStatus))
            {
                existingStatus.ChangeQuantity(quantity);
                _missionMessenger.StatusUpdated(existingStatus);
            }
            else AddNewStatus(statusCode, quantity);
        }

        public void RemoveMissionStatus(string statusCode, int? countToRemove = null)
        {
            if (MissionStatuses.TryGetValue(statusCode, out Status existingStatus))
            {
                // Partial removal happens only when a count is given and the status holds more
                // than that count. Quantity 5 minus 2 leaves 3, while removing 5 or more, or
                // passing null, drops the status.
                if (countToRemove != null && existingStatus.Quantity > countToRemove)
                {
                    existingStatus.ChangeQuantity(existingStatus.Quantity - countToRemove.Value);
                    _missionMessenger.StatusUpdated(existingStatus);
                }
                else
                {
                    MissionStatuses.Remove(existingStatus.Code);
                    _missionMessenger.StatusRemoved(existingStatus);
                }
            }
        }

        private void AddNewStatus(string statusCode, int quantity, string statusDescription = null)
        {
            var statusModel = _gameDataManager.Statuses.GetItem(statusCode);

            // The description overload is used only when a description is supplied, so a null
            // keeps whatever the two-argument Status constructor sets.
            var missionStatus = statusDescription == null ?
                new Status(statusModel, quantity) :
                new Status(statusModel, quantity, statusDescription);

            MissionStatuses.Add(missionStatus.Code, missionStatus);

            _missionMessenger.StatusAdded(missionStatus);
        }
    }
}
