using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Messengers
{
    /// <summary>
    /// Consumer for event args with no event code; it is still a disposable consumer.
    /// </summary>
    public interface IConsumer<in TEventArgs> : IDisposableConsumer
        where TEventArgs : IEventArgs
    {
        /// <summary>
        /// Called for each delivered event of this args type.
        /// </summary>
        void Consume(TEventArgs eventArgs);
    }

    /// <summary>
    /// Form used by IMessenger, where the args carry an event code of TEventEnum.
    /// </summary>
    public interface IConsumer<in TEventArgs, TEventEnum> : IDisposableConsumer
        where TEventArgs : IEventArgs<TEventEnum>
        where TEventEnum : System.Enum
    {
        void Consume(TEventArgs eventArgs);
    }

    /// <summary>
    /// Any consumer a messenger keeps; it is an entity, so sets of consumers compare by id.
    /// </summary>
    public interface IConsumer : IEntity
    {
    }
}
