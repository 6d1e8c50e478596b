/*
 * Ray tower cooling state that builds on the shared active-state update and counts game-scaled
 * time. A blocked tower is sent to the deactivated state. Once the count passes the tower's
 * RayDamageResetTimerSec attribute, the current Damage value is reset and the tower goes back to
 * the alive state.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Buildings.TowerBuilding.States
{
  internal class TowerRayCoolingState : BaseActiveState<Tower, ITowerState>, ITowerState
  {
    private readonly TowerStateContext _context;
    private readonly TowerStateFactory _factory;
    private float _secondsInCoolingState;

    public TowerStateCode Code => TowerStateCode.CoolingRay;

    public TowerRayCoolingState(TowerStateContext context, TowerStateFactory factory) : base(context, factory)
    {
      _context = context;
      _factory = factory;
    }

    protected override void OnUpdate(float gameSpeed, float deltaTime)
    {
      base.OnUpdate(gameSpeed, deltaTime);
      if (_context.Entity.IsAttackBlocked) _context.StateBlock.ChangeState(_factory.GetDeactivatedState());
      // Time is scaled by game speed, e.g. deltaTime 0.1 at speed 2 adds 0.2 seconds.
      _secondsInCoolingState += deltaTime * gameSpeed;
      // The comparison is strict, so an elapsed time exactly equal to the timer does not end
      // cooling yet.
      if (_secondsInCoolingState > _rayDamageResetTimerSec)
      {
        // This undoes the growth that the emitting state wrote into the current Damage value.
        _context.AttributeBlock.ResetAttributeCurrentValueToValue<int>(AttributeEnum.Damage);
        _context.StateBlock.ChangeState(_factory.GetAliveState());
      }
    }

    /// <summary>
    /// The attribute is read on every update, so a change to the timer takes effect at once.
    /// </summary>
    private float _rayDamageResetTimerSec => _context.AttributeBlock.GetAttributeValue<float>(AttributeEnum.RayDamageResetTimerSec);
  }
}
