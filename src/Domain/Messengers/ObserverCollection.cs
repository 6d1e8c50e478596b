/*
 * Non-abstract form of the staged collection, adding no behaviour.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Messengers
{
    public class ObserverCollection<T> : BaseObserverCollection<T> where T: IEntity
    {
    }
}
