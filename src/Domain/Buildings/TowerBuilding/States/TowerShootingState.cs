/*
 * Projectile tower fighting state that adds exit checks to the base fighting state. A blocked
 * tower goes to deactivated. A tower whose damage type is Ray goes back to the alive state instead
 * of continuing to shoot.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Buildings.TowerBuilding.States
{
  public class TowerShootingState : BaseFightingState<Tower, ITowerState>, ITowerState
  {
    private readonly TowerStateContext _context;
    private readonly TowerStateFactory _factory;

    public TowerStateCode Code => TowerStateCode.Shooting;

    public TowerShootingState(TowerStateContext context, TowerStateFactory factory) : base(context, factory)
    {
      _context = context;
      _factory = factory;
    }

    protected override bool TryChangeState(float gameSpeed, float deltaTime)
    {
      if (!base.TryChangeState(gameSpeed, deltaTime))
        return false;

      // The block check comes before the damage-type check, so a blocked ray tower goes to
      // deactivated.
      if (_context.Entity.IsAttackBlocked)
      {
        _context.StateBlock.ChangeState(_factory.GetDeactivatedState());
        return false;
      }

      if (_context.Entity.DamageType == DamageType.Ray)
      {
        _context.StateBlock.ChangeState(_factory.GetAliveState());
        return false;
      }

      return true;
    }
  }
}
