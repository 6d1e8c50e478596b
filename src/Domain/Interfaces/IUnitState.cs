/*
 * Extends a state with whether it has a path and a movement direction.
 */
using Orx.Core.Common;
using UnityEngine;

namespace Orx.Core.Domain.Interfaces
{
    public interface IUnitState : IState
    {
        bool HasPath { get; }
        Vector3 Direction { get; }
    }
}
