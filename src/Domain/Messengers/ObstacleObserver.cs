/*
 * Tracks which grid cells are blocked by registered obstacle entities. Each obstacle's cells map
 * to shared ObstacleCell records that accumulate its Boreal and approaching-Orx flags. The mission
 * messenger is told of a cell addition or removal whenever AddObstacle or RemoveObstacle on that
 * cell returns true.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Messengers
{
	public class ObstacleObserver : IObstacleObserver
	{
		public Dictionary<Cell, ObstacleCell> ObstacleCells { get; } = new Dictionary<Cell, ObstacleCell>();

		private readonly MissionMessenger _missionMessenger;

		public ObstacleObserver(MissionMessenger missionMessenger)
		{
			_missionMessenger = missionMessenger;
		}

		public void RegisterTarget(IEntityWithObstacle obstacle)
		{
			var isObstacleForBoreal = obstacle.IsObstacleForBoreal;
			var isObstacleForApproachingOrx = obstacle.IsObstacleForApproachingOrx;

			for (int i = 0, length = obstacle.ObstacleCells.Length; i < length; i++)
			{
				var cell = obstacle.ObstacleCells[i];
				// Several entities can cover the same cell, so one ObstacleCell record is created
				// on first use and shared by all of them.
				if (!ObstacleCells.TryGetValue(cell, out var obstacleCell))
				{
					obstacleCell = new ObstacleCell(cell);
					ObstacleCells.Add(cell, obstacleCell);
				}

				if (obstacleCell.AddObstacle(isObstacleForBoreal, isObstacleForApproachingOrx))
					_missionMessenger.ObstacleCellAddedEventHandler.Invoke(
						new ObstacleCellAddedEventArgs(obstacleCell));
			}
		}

		public void DeleteTarget(IEntityWithObstacle obstacle)
		{
			var isObstacleForBoreal = obstacle.IsObstacleForBoreal;
			var isObstacleForApproachingOrx = obstacle.IsObstacleForApproachingOrx;

			for (int i = 0, length = obstacle.ObstacleCells.Length; i < length; i++)
			{
				var cell = obstacle.ObstacleCells[i];
				// Cells that were never registered are skipped, and records stay in the dictionary
				// after their obstacles are removed.
				if (!ObstacleCells.TryGetValue(cell, out var obstacleCell)) continue;

				if (obstacleCell.RemoveObstacle(isObstacleForBoreal, isObstacleForApproachingOrx))
					_missionMessenger.ObstacleCellRemovedEventHandler.Invoke(
						new ObstacleCellRemovedEventArgs(obstacleCell));
			}
		}

		public bool IsObstacle(Cell cell)
		{
			// A cell with no record counts as free.
			return ObstacleCells.TryGetValue(cell, out var obstacleCell) && obstacleCell.IsObstacle();
		}
	}
}
