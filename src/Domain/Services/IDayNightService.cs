/*
 * Contract for the mission's day/night state, started once and then disposed.
 */
using System;
using Orx.Core.Domain.Buildings;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Services
{
    public interface IDayNightService : IDisposable
    {
        bool IsNight { get; }
        void Start();
    }
}
