/*
 * Extends the state block with a query that outputs a map movement direction when it returns true.
 */
using Orx.Core.Common;
using UnityEngine;

namespace Orx.Core.Domain.Blocks
{
    public interface IUnitStateBlock : IStateBlock
    {
        bool TryGetMoveMapDirection(out Vector3 direction);
    }
}
