/*
 * Idle tower state whose targeting, damaging, attribute-change and dispose hooks do nothing, so
 * all of its behaviour lives in Update. Each Update checks death first, then an attack block, then
 * whether a target is in attack range. It hands the matching state from the factory to the state
 * block and stops at the first match, so a dead tower never moves to deactivated or fighting.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Buildings.TowerBuilding.States
{
  /// <summary>
  /// Simple idling without targeting or attacking.
  /// </summary>
  public class TowerIdleState : ITowerState
  {
    private readonly TowerStateContext _context;
    private readonly TowerStateFactory _factory;

    public TowerStateCode Code => TowerStateCode.Idle;

    public TowerIdleState(TowerStateContext context, TowerStateFactory factory)
    {
      _context = context;
      _factory = factory;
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
      if (_context.Entity.AliveState == AliveState.Dead)
      {
        _context.StateBlock.ChangeState(_factory.GetDeadState());
        return;
      }

      if (_context.Entity.IsAttackBlocked)
      {
        _context.StateBlock.ChangeState(_factory.GetDeactivatedState());
        return;
      }

      // With no target in range the tower stays idle, and the same checks run again on the next
      // Update.
      if (_context.TargetScanBlock.HasTargetInAttackRange())
        _context.StateBlock.ChangeState(_factory.GetFightingState());
    }

    public void Dispose()
    {
    }
  }
}
