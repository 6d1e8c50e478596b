using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Messengers
{
    /// <summary>
    /// Consumes one kind of mission event from the MissionMessenger.
    /// </summary>
    public interface IMissionEventConsumer<in TEventArgs> : IConsumer<TEventArgs, MissionEvent>
        where TEventArgs : IMissionEventArgs
    {
    }
}
