/*
 * Builds one tower placeholder per castle-part corner, keyed by corner, and records on each
 * placeholder the id of every castle whose parts touch that corner.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Helpers;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public class TowerPlaceholderService
    {
        public void PrepareTowerPlaceholdersForCastle(IList<CastlePart> castleParts, Guid castleId)
        {
            foreach (var castlePart in castleParts)
            {
                CreateTowerPlaceholders(castlePart, castleId);
            }
        }

        private void CreateTowerPlaceholders(CastlePart castlePart, Guid castleId)
        {
            var corners = CornerHelper.GetCornersForCastlePart(castlePart, false);
            // Parts for which CornerHelper returns null get no placeholders.
            if (corners == null)
                return;

            foreach (var corner in corners)
            {
                TryAddTowerPlaceholderForCastle(castleId, corner);
            }
        }

        private void TryAddTowerPlaceholderForCastle(Guid castleId, Corner corner)
        {
            TowerPlaceholder towerPlaceholder;

            // A corner shared with another part or castle reuses its placeholder, so AddCastle can
            // be called more than once with the same castle id for one corner.
            if (!TowerPlaceholders.ContainsKey(corner))
            {
                towerPlaceholder = new TowerPlaceholder(corner);
                TowerPlaceholders.Add(corner, towerPlaceholder);
            }
            else
            {
                towerPlaceholder = TowerPlaceholders[corner];
            }

            towerPlaceholder.AddCastle(castleId);
        }

        public readonly Dictionary<Corner, TowerPlaceholder> TowerPlaceholders =
            new Dictionary<Corner, TowerPlaceholder>();
    }
}
