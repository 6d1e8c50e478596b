/*
 * Consumer base that reports whether it is in the middle of disposing.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Messengers
{
    public interface IDisposableConsumer : IConsumer
    {
        bool IsDisposing { get; }
    }
}
