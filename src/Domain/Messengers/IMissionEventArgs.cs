using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Messengers
{
    /// <summary>
    /// Arguments of a mission event, routed by their MissionEvent code.
    /// </summary>
    public interface IMissionEventArgs : IEventArgs<MissionEvent>
    {
    }
}
