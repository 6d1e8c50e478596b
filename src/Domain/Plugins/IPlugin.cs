/*
 * Plugin base: an identified entity that must also be disposable.
 */
using System;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Plugins
{
    public interface IPlugin: IEntity, IDisposable
    {
    }
}
