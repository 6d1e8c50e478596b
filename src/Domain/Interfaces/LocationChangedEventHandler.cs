/*
 * Handler signature that receives a location Point.
 */
using Orx.Core.Common;

namespace Orx.Core.Domain.Interfaces
{
    public delegate void LocationChangedEventHandler(Point location);
}
