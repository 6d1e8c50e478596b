/*
 * Declares an entity that produces gold and reports how much its next tick yields.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain
{
    public interface IGoldGenerator:IEntity
    {
        int GetGoldInNextTick();

        void ProduceGold();
    }
}
