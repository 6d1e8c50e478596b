/*
 * Abstract base for boss units, built on BaseUnit with obstacle collision switched on. It passes
 * casting progress, teleports and state changes to listeners through its own events, and tells the
 * mission messenger when the boss wakes. Subclasses hook into waking and teleporting through the
 * virtual Awaken and Teleported methods and must decide whether a day may start.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using System;
using UnityEngine;

namespace Orx.Core.Domain.Units.BaseBoss
{
  public abstract class BaseBossUnit : BaseUnit, IOrxBossUnit
  {
    private readonly MissionMessenger _missionMessenger;

    public event BossTeleportingEventHandler OnTeleported;
    public event BossCastingProcessingEventHandler OnCastingProgressChanged;
    public event EventHandler<StateChangedEventArgs> OnStateChanged;

    /// <summary>
    /// Forwards a state change as a new args object with null as sender, so listeners never see the
    /// original sender.
    /// </summary>
    protected void StateChanged(object sender, StateChangedEventArgs e)
    {
      OnStateChanged?.Invoke(null, new StateChangedEventArgs(e.OldState, e.State));
    }

    protected BaseBossUnit(
      IUnitData unitData,
      Vector2 position,
      IUnitSquad unitSquad,
      MissionMessenger missionMessenger,
      IGameDataManager gameDataManager,
      ITargetObserver targetObserver,
      MissionStatisticService missionStatisticService,
      ItemService itemService,
      IPerkService perkService,
      IDamageForwardService damageForwardService,
      ChainHitService chainHitService,
      IBuffService buffService,
      IBuffFactory buffFactory,
      ITickObserver tickObserver,
      IDeathObserver deathObserver
    ) : base(
      unitData,
      position,
      unitSquad,
      false,
      false,
      null,
      missionMessenger,
      gameDataManager,
      targetObserver,
      missionStatisticService,
      itemService,
      perkService,
      damageForwardService,
      chainHitService,
      buffService,
      buffFactory,
      tickObserver,
      deathObserver,
      null
    )
    {
      _missionMessenger = missionMessenger;
      // Bosses start with their obstacle collider active.
      InitObstacleColliderIsActive(true);
    }

    /// <summary>
    /// Casting states pass the remaining share of the cast timer, from 1 falling toward 0.
    /// </summary>
    public void UpdateCastingProgress(float percent)
    {
      OnCastingProgressChanged?.Invoke(percent);
    }

    /// <summary>
    /// The subclass hook runs before the messenger is told, so its changes are in place when
    /// BossAwakened listeners react.
    /// </summary>
    public void Awake()
    {
      Awaken();

      _missionMessenger.BossAwakened();
    }

    protected virtual void Awaken()
    {
    }

    public abstract bool CanStartDay();

    protected virtual void Teleported()
    {
    }

    /// <summary>
    /// Damage-applied buffs go straight to AddBuff.
    /// </summary>
    protected override void AddBuffOnDamage(IBuffData buffData)
    {
      AddBuff(buffData);
    }

    /// <summary>
    /// The position is updated first so Teleported overrides and OnTeleported listeners all see the
    /// new position.
    /// </summary>
    public void Teleport(Vector2 position)
    {
      PositionBlock.UpdatePosition(position);

      Teleported();
      OnTeleported?.Invoke(position);
    }
  }
}
