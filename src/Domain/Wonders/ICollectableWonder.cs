/*
 * A reservable wonder with one collectable target and a collect call.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Wonders
{
    public interface ICollectableWonder : IReservableWonder
    {
        ICollectableWonderTarget Target { get; }

        void Collect();
    }
}
