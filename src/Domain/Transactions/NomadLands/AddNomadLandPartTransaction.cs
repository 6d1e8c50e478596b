/*
 * Adds one tile to the nomad land. It records the tile's location, clears decoration soils there,
 * stores the given fences, and creates and registers a nomad land part. The new part is then
 * checked against all registered parts for closing a structure. When exactly one newly finished
 * side set comes back, an AddNomadLandTransaction is queued for it. A part-added event is raised
 * directly through the messenger.
 */
using System.Buffers;
using System.Collections.Generic;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Transactions.NomadLands
{
    public class AddNomadLandPartTransaction : BaseTransaction
    {
        private readonly Tile _tile;
        private readonly List<ITileBuilding> _fences;

        public AddNomadLandPartTransaction(Tile tile, List<ITileBuilding> fences)
        {
            _tile = tile;
            _fences = fences;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var tileLocation = _tile.Location;
            context.NomadLandService.NomadLandTiles.Add(tileLocation);
            context.SoilService.ClearDecorationSoils(tileLocation);
            context.NomadLandService.AddFences(_fences);

            var nomadLandPart = new NomadLandPart(_tile);
            context.NomadLandService.NomadLandParts.Add(nomadLandPart);

            var nomadLandParts = CollectionPool<List<IStructurePart>, IStructurePart>.Get();
            nomadLandParts.Add(nomadLandPart);
            var finishedSideSetsRented = ArrayPool<HashSet<System.Guid>>.Shared.Rent(1);
            // Only one result is expected, so the pooled array is rented with a minimum length of
            // 1, and any count other than 1 queues nothing.
            var finishedSideCount = StructureHelper.GetNewlyFinishedSideSets(nomadLandParts, tileLocation, context.NomadLandService.NomadLandParts, finishedSideSetsRented);
            if (finishedSideCount == 1)
            {
                transactionsQueue.Enqueue(new AddNomadLandTransaction(finishedSideSetsRented[0]));
            }

            context.MissionMessenger.Invoke(new NomadLandPartAddedEventArgs(nomadLandPart));

            // Both pooled objects go back to their pools before returning. The set handed to
            // AddNomadLandTransaction is passed by reference.
            ArrayPool<HashSet<System.Guid>>.Shared.Return(finishedSideSetsRented);
            UnityEngine.Pool.CollectionPool<List<IStructurePart>, IStructurePart>.Release(nomadLandParts);
            return true;
        }
    }
}
