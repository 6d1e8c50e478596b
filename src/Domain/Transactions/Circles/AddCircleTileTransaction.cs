/*
 * Places a boreal circle platform at a location. The platform object is registered by location at
 * once, while the matching tile and the anti-decoration field around it are queued as separate
 * transactions. A platform-added event is put in the outbox.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Decorations;
using Orx.Core.Domain.Transactions.Tiles;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Transactions.Circles
{
    public class AddCircleTileTransaction : BaseTransaction
    {
        private readonly Point _location;
        private readonly IBorealUnit _borealUnit;

        public AddCircleTileTransaction(Point location, IBorealUnit borealUnit)
        {
            _location = location;
            _borealUnit = borealUnit;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var circlePlatform = new CirclePlatform(_location, _borealUnit, context.RelicSlotObserver);
            context.CircleService.CirclePlatforms.Add(_location, circlePlatform);
            // The tile uses a fixed tile code and no rotation, whatever unit the platform is built
            // for.
            const string tileCode = "tile_boreal_circle_platform";
            var tileTransaction = new AddTileTransactionStep1(tileCode, Rotation.Rotation0, _location, null);
            transactionsQueue.Enqueue(tileTransaction);
            // The field model comes from the circle service, so every platform covers the same
            // field shape around its location.
            var removeDecorationTransaction = new RemoveDecorationsTransaction(_location, context.CircleService.AntiDecorationFieldModel);
            transactionsQueue.Enqueue(removeDecorationTransaction);

            var circlePlatformAddedEventArgs = new CirclePlatformAddedEventArgs(circlePlatform);
            messageOutbox.Add(circlePlatformAddedEventArgs);
            return true;
        }
    }
}
