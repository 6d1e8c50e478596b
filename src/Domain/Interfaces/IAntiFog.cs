/*
 * Declares a located entity that clears fog within a range and at extra points, raising a
 * parameterless event when the range changes.
 */
using Orx.Core.Common;
using UnityEngine;

namespace Orx.Core.Domain.Interfaces
{
    public delegate void AntiFogRangeChangedEventHandler();

    public interface IAntiFog: IEntityWithLocation
    {
        int AntiFogRange { get; }
        Point[] AdditionalAntiFogPoints { get; }

        event AntiFogRangeChangedEventHandler OnAntiFogRangeChanged;
    }
}
