/*
 * Mission event announcing a new boreal shop. It carries the shop plugin and the Guid of the
 * entity it belongs to, so listeners can tie the two together.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class BorealShopAddedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.BorealShopAdded;
        public IBorealShop BorealShopPlugin { get; }
        public Guid EntityId { get; }

        public BorealShopAddedEventArgs(IBorealShop borealShopPlugin, Guid entityId)
        {
            BorealShopPlugin = borealShopPlugin;
            EntityId = entityId;
        }
    }
}
