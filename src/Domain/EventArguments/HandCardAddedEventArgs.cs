/*
 * Mission event reporting that a card entered the hand, identified only by its Guid.
 */
using System;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.EventArguments
{
    public class HandCardAddedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.HandCardAdded;

        public Guid CardId { get; }

        public HandCardAddedEventArgs(Guid cardId)
        {
            CardId = cardId;
        }
    }
}
