/*
 * Represents one nomad land tile as an entity that is never fogged and lifts fog in a fixed range
 * of 2 around its location. It also records which tile sides are nomad land ground.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using SceneMain.Mediators;
using UnityEngine;
namespace Orx.Core.Domain
{
    public class NomadLandPart : BaseEntity, IStructurePart, IStaticAntiFog, IEntityWithLocation
    {
        public Point Location { get; }
        public Vector2 Position { get; }
        public Cell CenterCell { get; }
        public int AntiFogRange => NomadLandRange;
        public Point[] AdditionalAntiFogPoints => null;
        public bool IsFogged => false;
        public event Action<bool> OnIsFoggedChanged;
        public Direction[] Sides => _sides;
        public event AntiFogRangeChangedEventHandler OnAntiFogRangeChanged;

        private const int NomadLandRange = 2;
        private readonly Direction[] _sides;

        public NomadLandPart(Tile tile)
        {
            Location = tile.Location;
            // Position and centre cell are derived once from the tile location.
            Position = tile.Location.ToV2();
            CenterCell = tile.Location.ToCell();
            var sideDirections = new List<Direction> ();
            // Side index i becomes Direction i: a tile whose sides 0 and 3 are NomadLand yields
            // those two directions, in index order.
            for (var i = 0; i < Constants.TileSideCount; i++)
            {
                if (tile.Sides[i] == GroundType.NomadLand)
                {
                    sideDirections.Add((Direction) i);
                }
            }

            _sides = sideDirections.ToArray();
        }

        /// <summary>
        /// Empty; IsFogged is fixed to false.
        /// </summary>
        public void Unfog()
        {
            
        }
    }
}
