/*
 * Casting phase of a regular boss. A cast timer read from the boss settings counts down, scaled by
 * game speed, and reports progress to the unit. Each time it runs out, the subclass's Cast runs, a
 * countdown of casts moves toward a jump, and the timer restarts. While this state is active the
 * boss is targetable, in its squad and without the damage-immune perk. If health falls to the next
 * stage threshold, the boss hides and moves to preparing. Dispose undoes the subscription, the
 * targeting and the perk removal.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.GameData.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Orx.Core.Domain.Units.BaseBoss.States
{
  public abstract class RegularBossCastingState : IRegularBossState
  {
    private readonly IRegularBossStateFactory _factory;
    private readonly Perk _immunePerk;
    private readonly float _castTime;

    private int _castLeftToJump;
    protected float CastTimer;

    public RegularBossStateContext Context { get; }
    public bool HasPath => false;
    public Vector3 Direction => Vector3.zero;

    public RegularBossStateCode Code => RegularBossStateCode.Casting;

    protected RegularBossCastingState(
      RegularBossStateContext context,
      IRegularBossStateFactory factory
    )
    {
      Context = context;
      _factory = factory;


      // CastTime is parsed with the invariant culture, so "2.5" reads as two and a half seconds in
      // any locale.
      _castTime = float.Parse(Context.BossService.BossModel.Settings["CastTime"], CultureInfo.InvariantCulture);
      CastTimer = _castTime;
      // Each new casting state starts a fresh countdown, so the jump count restarts after every
      // jump or preparing phase.
      _castLeftToJump = int.Parse(Context.BossService.BossModel.Settings["CastCountBeforeJump"]);

      Context.Unit.OnCurrentHealthChanged += UnitOnCurrentHealthChanged;
      Context.TargetObserver.RegisterTarget(Context.Unit);

      Context.Squad.RegisterUnit(Context.Unit);

      _immunePerk = context.PerkService.GetPerk("perk_damage_immune");
      // The boss can take damage only while casting; Dispose gives the perk back.
      context.Unit.RemovePerk(_immunePerk);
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

    private void UnitOnCurrentHealthChanged(object sender, EventArgs eventArgs)
    {
      // Stage change happens only when a positive threshold is reached: with threshold 300, health
      // 250 triggers it, health 301 does not, and a threshold of 0 or less means no more stages.
      if (Context.Unit.CurrentHealth > Context.Unit.MinHealthToNextStage ||
          Context.Unit.MinHealthToNextStage <= 0)
        return;

      Hide();

      ChangeStateToPreparing();
    }

    protected void ChangeStateToJumping()
    {
      Context.Unit.ChangeState(_factory.GetJumpingState());
    }

    protected void ChangeStateToPreparing()
    {
      Context.Unit.ChangeState(_factory.GetPreparingState());
    }

    protected void TryJumpOnCast()
    {
      // With CastCountBeforeJump 3, the first two casts return here and the third switches to
      // jumping.
      _castLeftToJump--;
      if (_castLeftToJump > 0)
        return;

      ChangeStateToJumping();
    }

    /// <summary>
    /// With castTime 4, gameSpeed 2 and deltaTime 0.5, one tick leaves 3 and reports 0.75; casting
    /// happens on the first Update after the timer reaches 0 or below.
    /// </summary>
    public virtual void Update(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
    {
      if (CastTimer > 0)
      {
        CastTimer -= deltaTime * gameSpeed;
        Context.Unit.UpdateCastingProgress(CastTimer / _castTime);
        return;
      }

      Cast();

      // The timer is reset after the jump check, and still takes effect if the state has just
      // changed.
      TryJumpOnCast();
      CastTimer = _castTime;
    }

    protected abstract void Cast();

    protected virtual void Hide()
    {
      Context.Unit.Hide();
    }

    public void Dispose()
    {
      Context.Unit.OnCurrentHealthChanged -= UnitOnCurrentHealthChanged;
      Context.TargetObserver.DeleteTarget(Context.Unit);

      // Only a dead boss leaves the squad here; a living one leaves when the preparing state is
      // built.
      if (Context.Unit.AliveState == AliveState.Dead)
        Context.Squad.RemoveUnit(Context.Unit);

      Context.Unit.AddPerk(_immunePerk);
    }
  }
}
