/*
 * Exposes the mission world and declares a parameterless delegate for zone changes.
 */
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Services
{
    public interface IWorldService
    {
        MissionWorld World { get; }
    }
    
    public delegate void ZoneChangedEventHandler();
}
