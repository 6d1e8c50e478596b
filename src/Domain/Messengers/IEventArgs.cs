using System;

namespace Orx.Core.Domain.Messengers
{
    /// <summary>
    /// The enum code tells the messenger which registered consumers to route the args to.
    /// </summary>
    public interface IEventArgs<out TEventEnum> where TEventEnum : Enum
    {
        /// <summary>
        /// The code a messenger routes on.
        /// </summary>
        TEventEnum EventCode { get; }
    }

    /// <summary>
    /// Event args with no event code, handed to an IConsumer of their own type.
    /// </summary>
    public interface IEventArgs
    {
    }
}
