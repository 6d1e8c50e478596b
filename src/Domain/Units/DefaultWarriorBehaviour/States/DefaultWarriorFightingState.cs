/*
 * Fighting state for the default warrior, built on BaseFightingState. It reports no path and a
 * zero map direction while combat runs.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultWarriorBehaviour.States
{
    public class DefaultWarriorFightingState : BaseFightingState<ICampUnit, IDefaultWarriorState>, IDefaultWarriorState
    {
        public DefaultWarriorStateCode Code => DefaultWarriorStateCode.Fighting;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;


        public DefaultWarriorFightingState(DefaultWarriorStateContext context, DefaultWarriorStateFactory factory) : base(context, factory)
        {
        }
    }
}
