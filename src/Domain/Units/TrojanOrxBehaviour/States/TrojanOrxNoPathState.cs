/*
 * Gives the Trojan state set the shared orx no-path behaviour under the NoPath code. Its factory
 * supplies the states that follow it.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Units.TrojanOrxBehaviour.States
{
    public class TrojanOrxNoPathState : BaseOrxNoPathState<IBaseOrxUnit, ITrojanOrxUnitState>,
        ITrojanOrxUnitState
    {
        public TrojanOrxUnitStateCode Code => TrojanOrxUnitStateCode.NoPath;
        /// <summary>
        /// A unit in this state reports no path and a zero movement direction.
        /// </summary>
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public TrojanOrxNoPathState(IBaseChasingStateContext<IBaseOrxUnit> context,
            IBaseOrxNoPathStateFactory<ITrojanOrxUnitState> factory) : base(context, factory)
        {
        }
    }
}
