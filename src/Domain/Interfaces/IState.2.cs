using System;

namespace Orx.Core.Domain.Interfaces
{
    /// <summary>
    /// State with a code; TCode is covariant so a specific state fits a general one.
    /// </summary>
    public interface IState<out TCode> : IState where TCode : Enum
    {
        TCode Code { get;  }
    }
}
