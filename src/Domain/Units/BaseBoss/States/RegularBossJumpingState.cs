/*
 * Jumping phase of a regular boss: it hides the unit on entry, waits out a fixed hiding time
 * scaled by game speed, then runs Jump, which unhides by default, and switches to casting.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.GameData.Enums;
using System.Collections.Generic;
using UnityEngine;

namespace Orx.Core.Domain.Units.BaseBoss.States
{
  public abstract class RegularBossJumpingState : IRegularBossState
  {
    private readonly IRegularBossStateFactory _factory;

    /// <summary>
    /// Game-time seconds the boss stays hidden before jumping.
    /// </summary>
    private const float HidingAnimationTime = 2f;
    private float _timeToJump;

    public RegularBossStateContext Context { get; }
    public bool HasPath => false;
    public Vector3 Direction => Vector3.zero;

    public RegularBossStateCode Code => RegularBossStateCode.Jumping;

    protected RegularBossJumpingState(
      RegularBossStateContext context,
      IRegularBossStateFactory factory
    )
    {
      _factory = factory;

      Context = context;
      Context.Unit.Hide();
      _timeToJump = HidingAnimationTime;
    }

    public void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
    {
    }

    public void Dispose()
    {
    }

    public void TargetingTick()
    {
    }

    public void DamagingTick(float gameSpeed, float deltaTime)
    {
    }

    protected virtual void Jump()
    {
      Context.Unit.UnHide();
    }

    public void Update(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
    {
      // At speed 1 and deltaTime 0.5 the timer reads 0 after four ticks and returns; the fifth
      // takes it to -0.5 and jumps.
      _timeToJump -= deltaTime * gameSpeed;
      if (_timeToJump >= 0)
        return;

      Jump();

      // Jump runs first, so the unit is visible again before the casting state registers it as a
      // target.
      Context.Unit.ChangeState(_factory.GetCastingState());
    }
  }
}
