/*
 * Declares a disposable camp dictate with a code, an image and a flagpole prefab, notified
 * whenever a camp unit is added.
 */
using System;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Camps.Dictates
{
    public interface IDictate : IDisposable
    {
        string Code { get; }
        string Image { get; }
        string FlagpolePrefab { get; }

        void CampUnitAdded(IUnit campUnit);
    }
}
