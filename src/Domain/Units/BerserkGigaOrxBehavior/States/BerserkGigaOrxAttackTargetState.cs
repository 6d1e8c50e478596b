/*
 * Keeps a berserk giga orx in place while it attacks: HasPath is false and Direction is zero.
 * After the base alive checks, a lost target or a distance beyond AttackRange sends it back to
 * approaching.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Units.BerserkGigaOrxBehavior.States
{
    public class BerserkGigaOrxAttackTargetState : BaseAliveState<IBaseOrxUnit, IBerserkGigaOrxUnitState>,
        IBerserkGigaOrxUnitState
    {
        private readonly BerserkGigaOrxUnitStateFactory _factory;

        public BerserkGigaOrxUnitStateCode Code => BerserkGigaOrxUnitStateCode.AttackTarget;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public BerserkGigaOrxAttackTargetState(DefaultOrxUnitStateContext context, BerserkGigaOrxUnitStateFactory factory) : base(context, factory)
        {
            _factory = factory;
        }

        protected override bool TryChangeStateOnTargetingTick(out IBerserkGigaOrxUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // Lazy delays the attribute read until a target is known to exist. With AttackRange 3,
            // a distance of 3 stays here and 3.1 leaves.
            var attackRange = new Lazy<float>(() => AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange));
            
            if(Entity.Target == null || Entity.Distance > attackRange.Value)
            {
                newState = _factory.GetApproachingState();
                return true;
            }
            
            return false;
        }
    }
}
