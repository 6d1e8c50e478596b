/*
 * Exposes a recipient's locations as a HashSet of Points, so no location can appear twice.
 */
using System.Collections.Generic;
using Orx.Core.Common;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEffectRecipient
    {
        HashSet<Point> Locations { get; }
    }
}
