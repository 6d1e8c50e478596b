/*
 * Starting state of a regular boss, which does nothing each tick until the mission messenger
 * reports a spawned wave. The boss then wakes and moves to preparing. Dispose drops the wave
 * subscription.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.GameData.Enums;
using System.Collections.Generic;
using UnityEngine;

namespace Orx.Core.Domain.Units.BaseBoss.States
{
  public abstract class RegularBossSleepingState : IRegularBossState
  {
    private readonly IRegularBossStateFactory _factory;
    public RegularBossStateCode Code => RegularBossStateCode.Sleeping;

    public bool HasPath => false;
    public Vector3 Direction => Vector3.zero;

    public RegularBossStateContext Context { get; }

    protected RegularBossSleepingState(
      RegularBossStateContext context,
      IRegularBossStateFactory factory
    )
    {
      Context = context;
      Context.MissionMessenger.OnWaveSpawned += OnMissionWaveSpawned;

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
    }

    private void OnMissionWaveSpawned(object sender, WaveSpawnedEventArgs eventArgs)
    {
      // Awake runs before the state change so the awaken hooks and the BossAwakened message come
      // before preparing starts.
      Context.Unit.Awake();
      Context.Unit.ChangeState(_factory.GetPreparingState());
    }

    public void Dispose()
    {
      Context.MissionMessenger.OnWaveSpawned -= OnMissionWaveSpawned;
    }
  }
}
