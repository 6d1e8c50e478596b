/*
 * Event bus keyed by enum code: consumers register for one code, Invoke dispatches typed args, and
 * Remove unregisters by code using only the disposable base type.
 */
using System;

namespace Orx.Core.Domain.Messengers
{
    public interface IMessenger<TEventEnum> where TEventEnum : System.Enum
    {
        void Register<TEventArgs>(TEventEnum eventEnum, IConsumer<TEventArgs, TEventEnum> consumer)
            where TEventArgs : IEventArgs<TEventEnum>;

        void Invoke<TEventArgs>(TEventArgs eventArgs) where TEventArgs : IEventArgs<TEventEnum>;

        void Remove(TEventEnum eventEnum, IDisposableConsumer consumer);
    }
}
