/*
 * Regular boss that blocks pathing while on the map, for both boreal and approaching orx. It
 * registers itself with the obstacle observer on construction and when unhidden, and deletes
 * itself on awaken, hide and dispose. On unhide and on teleport it recomputes its aim position,
 * path cell and obstacle cells from its current position and preparing corner.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Pathfinding;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using System.Collections.Generic;
using UnityEngine;

namespace Orx.Core.Domain.Units.BaseBoss
{
  public abstract class BaseBossWithObstacle : BaseRegularBoss, IEntityWithObstacle
  {
    private readonly ObstacleObserver _obstacleObserver;

    /// <summary>
    /// Shifts the aim point down and left of the boss position; a boss at (3.5, 2.5) aims at (3.3,
    /// 2.3).
    /// </summary>
    private static Vector2 AimPositionOffset = new Vector2(-0.2f, -0.2f);
    private Vector2 _aimPosition;
    /// <summary>
    /// Stays the default zero vector until UpdateObstacle first runs, on unhide or teleport.
    /// </summary>
    public override Vector2 AimPosition => _aimPosition;

    private HashSet<Cell> _pathCells;
    /// <summary>
    /// Stays null until UpdateObstacle first runs.
    /// </summary>
    public override HashSet<Cell> PathCells => _pathCells;

    private Cell[] _obstacleCells;
    public Cell[] ObstacleCells => _obstacleCells;

    public bool IsObstacleForBoreal => true;
    public bool IsObstacleForApproachingOrx => true;

    protected BaseBossWithObstacle(
      IUnitData unitData,
      Vector2 position,
      IUnitSquad unitSquad,
      MissionMessenger missionMessenger,
      IGameDataManager gameDataManager,
      ITargetObserver targetObserver,
      MissionStatisticService missionStatisticService,
      ReserveLocationService reserveLocationService,
      FogService fogService,
      ObstacleObserver obstacleObserver,
      BossService bossService,
      ItemService itemService,
      IPerkService perkService,
      IDamageForwardService damageForwardService,
      ChainHitService chainHitService,
      IBuffFactory buffFactory,
      OrxService orxService,
      IBuffService buffService,
      ITickObserver tickObserver,
      IDeathObserver deathObserver
    ) : base(
      unitData,
      position,
      unitSquad,
      missionMessenger,
      gameDataManager,
      targetObserver,
      missionStatisticService,
      reserveLocationService,
      fogService,
      bossService,
      itemService,
      perkService,
      damageForwardService,
      chainHitService,
      buffService,
      buffFactory,
      orxService,
      tickObserver,
      deathObserver
    )
    {
      _obstacleObserver = obstacleObserver;
      // Initial obstacle cells come from the spawn position's corner; later updates use
      // PreparingCorner instead.
      _obstacleCells = ObstacleCellCalculator.GetBossCells(position.ToCorner());

      _obstacleObserver.RegisterTarget(this);
    }

    protected override void Awaken()
    {
      base.Awaken();

      // Once awake, the boss no longer counts as an obstacle until it is unhidden again.
      _obstacleObserver.DeleteTarget(this);
    }

    protected override void Hided()
    {
      _obstacleObserver.DeleteTarget(this);
    }

    protected override void UnHided()
    {
      // Cells are recomputed before registering, so the observer gets the new footprint and not
      // the old one.
      UpdateObstacle();

      _obstacleObserver.RegisterTarget(this);
    }

    protected override void Teleported()
    {
      base.Teleported();

      UpdateObstacle();
    }

    protected override void Disposed()
    {
      base.Disposed();

      _obstacleObserver.DeleteTarget(this);
    }

    /// <summary>
    /// Holds one path cell: the cell under the aim position.
    /// </summary>
    private void UpdateObstacle()
    {
      var position = PositionBlock.Position;

      _aimPosition = position + AimPositionOffset;
      _pathCells = new HashSet<Cell> {_aimPosition.ToCell()};

      // Uses PreparingCorner, not the current position, for the obstacle footprint.
      _obstacleCells = ObstacleCellCalculator.GetBossCells(PreparingCorner);
    }
  }
}
