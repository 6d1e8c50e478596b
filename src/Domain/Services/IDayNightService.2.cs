using System;

namespace Orx.Core.Domain.Services
{
    /// <summary>
    /// Tracks day and night; disposable, so its owner must dispose it.
    /// </summary>
    public interface IDayNightService : IDisposable
    {
        bool IsNight { get; }
        /// <summary>
        /// IsNight is meant to be read only after Start has run.
        /// </summary>
        void Start();
    }
}
