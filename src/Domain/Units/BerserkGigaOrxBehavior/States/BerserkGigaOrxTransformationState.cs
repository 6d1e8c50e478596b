/*
 * Holds a giga orx still while it transforms. It waits for the unit's OnTransformationEnded event
 * and then switches to the factory's active state, attack or approach. All ticks are no-ops, and
 * because the state does not derive from BaseAliveState, no AliveState checks run until it is
 * left. Dispose removes the handler added in the constructor.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.Domain.Units.GigaOrx;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Units.BerserkGigaOrxBehavior.States
{
    public class BerserkGigaOrxTransformationState : IBerserkGigaOrxUnitState
    {
        private readonly DefaultOrxUnitStateContext _context;
        private readonly BerserkGigaOrxUnitStateFactory _factory;
        private GigaOrxUnit _entity;

        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        public BerserkGigaOrxUnitStateCode Code => BerserkGigaOrxUnitStateCode.Transformation;

        public BerserkGigaOrxTransformationState(BerserkGigaOrxUnitStateContext context,
            BerserkGigaOrxUnitStateFactory factory)
        {
            _context = context;
            _factory = factory;
            // The context's entity must be a GigaOrxUnit; any other type makes the cast throw an
            // InvalidCastException.
            _entity = (GigaOrxUnit) context.Entity;
            _entity.OnTransformationEnded += TransformationEnded;
        }

        private void TransformationEnded(object sender, EventArgs e)
        {
            _context.StateBlock.ChangeState(_factory.GetActiveState());
        }

        public void Dispose()
        {
            _entity.OnTransformationEnded -= TransformationEnded;
        }

        public void TargetingTick()
        {
        }

        public void DamagingTick(float gameSpeed, float deltaTime)
        {
        }

        public void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
        }

        public void Update(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
        }
    }
}
