/*
 * A tutorial event is an entity that carries its model and declares its own Dispose. Because it
 * does not extend IDisposable, a using statement cannot dispose it.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.TutorialEvents
{
    /// <summary>
    /// Tutorial event interface
    /// </summary>
    public interface ITutorialEvent : IEntity
    {
        TutorialEventModel TutorialEventModel { get; }
        void Dispose();
    }
}
