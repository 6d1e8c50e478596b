/*
 * Standard EventArgs payload for an influence zone update; the flag tells listeners whether the
 * number of zones changed.
 */
using System;

namespace Orx.Core.Domain.EventArguments
{
    public class InfluenceZoneUpdatedEventArgs : EventArgs
    {
        public bool NumberOfZonesIsChanged { get; }

        public InfluenceZoneUpdatedEventArgs(bool numberOfZonesIsChanged)
        {
            NumberOfZonesIsChanged = numberOfZonesIsChanged;
        }
    }
}
