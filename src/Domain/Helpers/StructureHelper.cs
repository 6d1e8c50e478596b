/*
 * Finds which newly placed structure parts complete a closed structure and collects the ids of
 * every part in it. For each new part, IsAllDirectionsClosed walks depth first from each side to a
 * matching part on the neighbouring point. The walk fails as soon as a side has no match, and the
 * visited ids go into a set that also stops cycles. Closed sets are written into the caller's
 * array in order, and their number is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Helpers
{
    public static class StructureHelper
    {
        /// <summary>
        /// result is filled from index 0 and its length caps how many sets are reported, so an
        /// empty array returns 0 at once. Every new part is checked from the same point.
        /// </summary>
        public static int GetNewlyFinishedSideSets(IEnumerable<IStructurePart> newStructureParts, Point point,
            IEnumerable<IStructurePart> allStructureParts, HashSet<Guid>[] result)
        {
            int capacity = result.Length;
            if (capacity == 0)
            {
                return 0;
            }

            int count = 0;
            IStructurePart[] allStructureArray = allStructureParts.ToArray();
            foreach (IStructurePart structurePart in newStructureParts)
            {
                if (structurePart.Sides.IsNullOrEmpty())
                {
                    // структура без границ - сама явялется оградой лагерю
                    count++;
                    // A part with no sides is closed on its own; this branch also stops once
                    // result is full.
                    result[count - 1] = new HashSet<Guid>(){structurePart.Id};
                    if (count >= capacity)
                    {
                        break;
                    }

                    continue;
                }

                var sideIds = new HashSet<Guid>();
                // On a false result sideIds may hold a partial walk, and it is discarded.
                if (IsAllDirectionsClosed(point, structurePart, sideIds, allStructureArray))
                {
                    count++;
                    result[count - 1] = sideIds;

                    if (count >= capacity)
                    {
                        break;
                    }
                }
            }

            return count;
        }

        private static bool IsAllDirectionsClosed(Point point, IStructurePart newStructurePart,
            HashSet<Guid> sideIds,
            IStructurePart[] allStructureParts)
        {
            bool result = true;
            // An id already in the set was reached earlier in this walk, so it counts as closed
            // here and the walk does not loop.
            if (!sideIds.Add(newStructurePart.Id))
            {
                // был цикл
                return true;
            }

            for (int i = 0; i < newStructurePart.Sides.Length; i++)
            {
                Direction direction = newStructurePart.Sides[i];
                // находим соседние точки
                Point nbrPoint = point.GetNeighbour(direction);
                Direction neighbourDirection = direction.GetNeighbourDirection();

                IEnumerable<IStructurePart> newSityParts = allStructureParts.Where(x => x.Location == nbrPoint).Select(x => x);
                IStructurePart nbrSityPart = null;
                foreach (IStructurePart sityPart in newSityParts)
                {
                    // Only a part at the neighbour point whose sides include the direction from
                    // GetNeighbourDirection matches, and the first such part is followed.
                    if (sityPart.Sides.Contains(neighbourDirection))
                    {
                        nbrSityPart = sityPart;
                        break;
                    }
                }

                if (nbrSityPart == null)
                {
                    return false;
                }

                if (!IsAllDirectionsClosed(nbrPoint, nbrSityPart, sideIds, allStructureParts))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }
    }
}
