/*
 * Extends a camp unit with a current skin name and an event raised when the skin changes.
 */
using System;
using Orx.Core.Domain.EventArguments;

namespace Orx.Core.Domain.Interfaces
{
    public interface IUnitWithSkin : ICampUnit, IEntityWithStates
    {
        string CurrentSkinName { get; }
        event EventHandler<SkinChangedEventArgs> OnSkinChanged;
    }
}
