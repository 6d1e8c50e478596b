/*
 * Preparing phase of a regular boss: on entry it moves the jump corner and the next health
 * threshold forward and takes the unit out of its squad, then waits with empty ticks until a wave
 * part is unfogged. At that point it unhides the unit and switches to casting.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.GameData.Enums;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Orx.Core.Domain.Units.BaseBoss.States
{
  public abstract class RegularBossPreparingState : IRegularBossState
  {
    private readonly IRegularBossStateFactory _factory;

    public RegularBossStateContext Context { get; }
    public bool HasPath => false;
    public Vector3 Direction => Vector3.zero;
    public RegularBossStateCode Code => RegularBossStateCode.Preparing;

    protected RegularBossPreparingState(
      RegularBossStateContext context,
      IRegularBossStateFactory factory
    )
    {
      _factory = factory;

      Context = context;
      Context.MissionMessenger.OnWavePartUnfogged += OnWavePartUnfogged;

      // The corner and threshold are set on entry, so the next casting phase checks against the
      // new threshold.
      Context.Unit.UpdateCornerToNextJump();
      Context.Unit.SetNextMinHealthStage();

      // Casting adds the unit back to the squad in its constructor.
      Context.Squad.RemoveUnit(Context.Unit);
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

    public void Dispose()
    {
      Context.MissionMessenger.OnWavePartUnfogged -= OnWavePartUnfogged;
    }

    /// <summary>
    /// Update does nothing, so this event is the only way out of preparing.
    /// </summary>
    protected void OnWavePartUnfogged(object sender, EventArgs e)
    {
      Context.Unit.UnHide();
      Context.Unit.ChangeState(_factory.GetCastingState());
    }
  }
}
