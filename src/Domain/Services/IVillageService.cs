/*
 * Keeps the village list, unlocks the next village and removes a given one. The service is
 * disposable.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Wonders;

namespace Orx.Core.Domain.Services
{
    public interface IVillageService : IDisposable
    {
        List<Village> Villages { get; }
        void UnlockNextVillage();
        void RemoveVillage(Village village);
    }
}
