/*
 * Keeps castles by id and exposes the towers of every stored castle as one flattened, lazily
 * evaluated sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Buildings.TowerBuilding;

namespace Orx.Core.Domain.Services
{
    public class CastleService
    {
        public readonly Dictionary<Guid, Castle> Castles = new Dictionary<Guid, Castle>();

        public IEnumerable<Tower> Towers => Castles.Values.SelectMany(x => x.Towers);
    }
}
