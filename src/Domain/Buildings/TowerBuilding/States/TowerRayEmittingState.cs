/*
 * Ray tower fighting state. Its state check adds an attack-block exit to the base fighting checks.
 * Each strike raises the current Damage attribute by a fixed step until it reaches base damage
 * plus RayDamageGrowFlatMax.
 */
using Orx.Core.Common.Helpers;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.GameData.Enums;
using System;

namespace Orx.Core.Domain.Buildings.TowerBuilding.States
{
  internal class TowerRayEmittingState : BaseFightingState<Tower, ITowerState>, ITowerState
  {
    /// <summary>
    /// Lower bound on the per-strike step, so damage still grows when the flat maximum is smaller
    /// than the strike count.
    /// </summary>
    private const int RayDamageMinGrowPerStrike = 1;
    private readonly TowerStateContext _context;
    private readonly TowerStateFactory _factory;
    
    public TowerStateCode Code => TowerStateCode.EmittingRay;

    public TowerRayEmittingState(TowerStateContext context, TowerStateFactory factory) : base(context, factory)
    {
      _context = context;
      _factory = factory;
    }
    
    /// <summary>
    /// The base checks run first, and the block check only runs when they pass.
    /// </summary>
    protected override bool TryChangeState(float gameSpeed, float deltaTime)
    {
      if (!base.TryChangeState(gameSpeed, deltaTime))
        return false;

      if (_context.Entity.IsAttackBlocked)
      {
        _context.StateBlock.ChangeState(_factory.GetDeactivatedState());
        return false;
      }

      return true;
    }

    protected override void OnStrike()
    {
      base.OnStrike();
      // Growth is applied after the base strike logic, so the raised value is the one in effect
      // from the next strike on.
      IncreaseRayDamage();
    }

    private void IncreaseRayDamage()
    {
      var towerDamage = _context.Entity.DamageValue;
      var currentDamage = _context.AttributeBlock.GetAttributeCurrentValue<int>(AttributeEnum.Damage);
      var rayDamageGrowFlatMax = _context.AttributeBlock.GetAttributeValue<int>(AttributeEnum.RayDamageGrowFlatMax);
      // The cap is base damage plus the flat bonus, summed with the overflow-guarding helper.
      var maxDamage = MathHelper.SumIntWithoutOverflow(towerDamage, rayDamageGrowFlatMax);

      // Nothing changes once the current damage is at or above the cap.
      if (currentDamage < maxDamage)
      {
        var rayStrikesToMax = _context.AttributeBlock.GetAttributeValue<int>(AttributeEnum.RayStrikesToMax);
        // Example: flat max 7 and 3 strikes to max give floor(7/3) = 2 per strike. Starting from
        // base 10, damage goes 12, 14, 16, then is capped at 17.
        var rayDamageGrowPerStrike = (int) Math.Floor((float) rayDamageGrowFlatMax / rayStrikesToMax);
        // Example: flat max 2 over 5 strikes floors to 0, which is raised to 1.
        rayDamageGrowPerStrike = Math.Max(rayDamageGrowPerStrike, RayDamageMinGrowPerStrike);
        var improvedCurrentRayDamage = MathHelper.SumIntWithoutOverflow(currentDamage, rayDamageGrowPerStrike);
        var newCurrentRayDamage = Math.Min(improvedCurrentRayDamage, maxDamage);
        _context.AttributeBlock.SetAttributeCurrentValue(AttributeEnum.Damage, newCurrentRayDamage);
      }
    }
  }
}
