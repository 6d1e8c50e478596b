/*
 * Indexes road parts by id and keeps a set of the tiles they occupy, for quick location checks.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Repositories
{
	public class RoadPartsRepository
	{
		public RoadPart this[Guid sideId] => _roadParts[sideId];

		public IEnumerable<RoadPart> Values => _roadParts.Values;
		public HashSet<Point> LocationsWithRoadPart => _locationsWithRoadPart;
		
		private readonly Dictionary<Guid, RoadPart> _roadParts;
		private readonly HashSet<Point> _locationsWithRoadPart;
		
		public RoadPartsRepository()
		{
			_locationsWithRoadPart = new HashSet<Point>();
			_roadParts = new Dictionary<Guid, RoadPart>();
		}

		public void Add(RoadPart roadPart)
		{
			// Dictionary.Add throws on a repeated id. The location set keeps a tile only once,
			// even if several parts share it.
			_roadParts.Add(roadPart.Id, roadPart);
			_locationsWithRoadPart.Add(roadPart.Location);
		}

		public bool HasRoadPartAtLocation(Point location)
		{
			return _locationsWithRoadPart.Contains(location);
		}
	}
}
