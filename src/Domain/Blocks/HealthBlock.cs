/*
 * Reports alive and restore status over a group of entities and restores those that need it. The
 * sequence is queried again on every property access, so results follow the current state of the
 * entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using global::Orx.Core.Domain.Enums;
using global::Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Blocks
{
    public class HealthBlock<T>
        where T : IEntityWithAttributes, IAliveEntity, IRestorable
    {
        private readonly IEnumerable<T> _aliveEntities;

        /// <summary>
        /// True when at least one entity is alive; false for an empty group.
        /// </summary>
        public bool IsAlive => _aliveEntities.Any(x => x.AliveState == AliveState.Alive);

        public bool NeedRestore => _aliveEntities.Any(x => x.NeedRestore);

        public int AliveEntitiesCount => _aliveEntities.Count(x => x.AliveState == AliveState.Alive);


        public HealthBlock(IEnumerable<T> aliveEntities) { _aliveEntities = aliveEntities; }

        /// <summary>
        /// Throws ApplicationException when nothing needs restoring, so callers are expected to
        /// check NeedRestore first.
        /// </summary>
        public void Restore()
        {
            if (!NeedRestore)
            {
                throw new ApplicationException("No need to restore");
            }

            // The entities needing restore are copied to an array before restoring, so that
            // restoring, which can change NeedRestore, does not alter the set being looped over.
            var restoreUnits = _aliveEntities.Where(x => x.NeedRestore)
                                             .ToArray();
            foreach (var restoreUnit in restoreUnits)
            {
                restoreUnit.Restore();
            }
        }
    }
}
