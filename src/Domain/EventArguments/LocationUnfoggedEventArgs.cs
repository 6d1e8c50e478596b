/*
 * Messenger event carrying the grid point whose fog was cleared.
 */
using Orx.Core.Common;
using UnityEngine;

namespace Orx.Core.Domain.EventArguments
{
    public class LocationUnfoggedEventArgs : Messengers.IEventArgs
    {
        public Point Location { get; }

        public LocationUnfoggedEventArgs(Point location)
        {
            Location = location;
        }
    }
}
