/*
 * Stores mission buildings by id and answers whether a tile holds a building by scanning every
 * entry.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Repositories
{
	public class BuildingsRepository : IBuildingsRepository
	{
		public Dictionary<Guid, Building> Buildings { get; } = new Dictionary<Guid, Building>();
		
		public bool HasBuildingOnLocation(Point location, GameData.Enums.EntityType entityTypeToIgnore)
		{
			foreach (var kvp in Buildings)
			{
				var building = kvp.Value;
				// A building matches only if its type differs from entityTypeToIgnore, so one kind
				// of building can be excluded from the check.
				if (building.Location == location && building.EntityType != entityTypeToIgnore)
				{
					return true;
				}
			}
			
			return false;
		}
	}
}
