/*
 * Declares a tile mediator notified when the tile's neutral flag changes.
 */
namespace Orx.Core.Domain
{
    public interface ITileMediator
    {
        void IsNeutralChanged(bool isNeutral);
    }
}
