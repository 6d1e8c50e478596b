/*
 * Aiming state of the fortified warrior, held while it stands on its ordered cell with a target
 * between its attack and aggro ranges. Each update it first runs the base alive checks. It then
 * hands control back to the factory when the unit has left its cell or the target has left that
 * band.
 */
using System;
using UnityEngine;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Units.FortifiedWarriorBehaviour.States
{
    public class FortifiedWarriorAimingState : BaseAliveState<ICampUnit, IFortifiedWarriorState>, IFortifiedWarriorState
    {
        public FortifiedWarriorStateCode Code => FortifiedWarriorStateCode.Aiming;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        
        private readonly FortifiedWarriorStateContext _context;
        private readonly FortifiedWarriorStateFactory _factory;
        
        public FortifiedWarriorAimingState(
            FortifiedWarriorStateContext context,
            FortifiedWarriorStateFactory factory)
            : base(context, factory)
        {
            _context = context;
            _factory = factory;
        }
        
        protected override bool TryChangeState(float gameSpeed, float deltaTime)
        {
            if (!base.TryChangeState(gameSpeed, deltaTime))
            {
                return false;
            }
            
            if (Entity.Cell != Entity.OrderedPosition)
            {
                _context.StateBlock.ChangeState(_factory.GetGoingHomeState());
                
                return false;
            }
            
            // Lazy defers each attribute read until the condition below needs it. With the
            // short-circuiting ||, a null target reads neither range, and a target closer than
            // attack range skips the aggro lookup.
            var agrRange = new Lazy<float>(() => _context.AttributeBlock.GetAttributeValue<float>(AttributeEnum.AgrRange));
            var attackRange = new Lazy<float>(() => _context.AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange));
            // Example with attack range 2 and aggro range 8: distance 5 keeps aiming. Distance 1.5
            // or 9 re-runs GetInitialState, which may then pick fighting, aiming again or a
            // non-combat state. True is returned only when aiming continues.
            var isLostTarget = _context.Entity.Target == null ||
                               _context.Entity.Distance < attackRange.Value ||
                               _context.Entity.Distance > agrRange.Value;
            if (isLostTarget)
            {
                _context.StateBlock.ChangeState(_factory.GetInitialState());

                return false;
            }

            return true;
        }
    }
}
