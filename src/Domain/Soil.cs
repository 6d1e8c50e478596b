/*
 * Builds and maintains the ground-cover pieces of one soil type on a point grid. The constructor
 * takes a generated layout of filled centers and filled borders, then creates TileSoil pieces for
 * every center and every border endpoint, plus a parallel set for a companion soil when the model
 * names one. After that the layout only changes through Add, which grows it, and through the
 * clearing methods, which are triggered by messenger events and remove centers and borders around
 * a location. Every change ends by rebuilding the pieces of each affected point from the current
 * layout, destroying the old pieces first.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.LocalizationData;
using UnityEngine;

namespace Orx.Core.Domain
{
    /// <summary>
    /// Receives portal-spawned and tile-added events through the two Register calls made in the
    /// constructor, and boss events through plain delegate subscriptions.
    /// </summary>
    public class Soil : BaseEntity, IMissionEventConsumer<OrxPortalSpawnedEventArgs>, IConsumer<TileAddedEventArgs, MissionEvent>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IGameDataManager _gameDataManager;
        private readonly ObstacleObserver _obstacleObserver;
        private readonly IAntiDecorationObserver _antiDecorationObserver;
        private readonly SoilModel _soilModel;
        private readonly SoilModel _companionSoilModel;

        /// <summary>
        /// The shared layout: Centers and Borders are changed in place by Add and ClearRange, and
        /// both TileSoils and CompanionTileSoils are derived from it, so the two maps always
        /// describe the same shape.
        /// </summary>
        private readonly GeneratedSoil _generatedSoil;
        /// <summary>
        /// Keyed by point; UpdatePointSoil drops a key once rebuilding yields no pieces and never
        /// adds one, so only AddTileSoil introduces points.
        /// </summary>
        public Dictionary<Point, TileSoil[]> TileSoils { get; }
        /// <summary>
        /// Null unless the soil model names a companion soil; otherwise it mirrors TileSoils key
        /// for key, built from the companion model over the same layout.
        /// </summary>
        public Dictionary<Point, TileSoil[]> CompanionTileSoils { get; }
        public HashSet<Border> Borders => _generatedSoil.Borders;
        public HashSet<Point> Centers => _generatedSoil.Centers;
        /// <summary>
        /// Filled only for blocker soils, with every center plus every point touched by a border at
        /// construction; null for other soils, and not changed by Add or by clearing.
        /// </summary>
        public HashSet<Point> BlockedLocations { get; }
        public bool HasObstacles => _soilModel.HasObstacles;
        /// <summary>
        /// A soil with no player-avoid range is a blocker; such a soil ignores portal spawns and
        /// boss events, since those handlers only clear when the range has a value.
        /// </summary>
        public bool IsBlocker => _soilModel.AvoidPlayerTileRange == null;
        public GroundType GroundType => _soilModel.GroundType;

        internal Soil(MissionMessenger missionMessenger, IGameDataManager gameDataManager, System.Random rnd, SoilToGenerate soilToGenerate, HashSet<Border> availableBorders, HashSet<Point> availableCenters, ObstacleObserver obstacleObserver, IAntiDecorationObserver antiDecorationObserver)
        {
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;
            _obstacleObserver = obstacleObserver;
            _antiDecorationObserver = antiDecorationObserver;
            _soilModel = soilToGenerate.SoilModel;

            _missionMessenger.OnBossCornerReserve += BossCornerReserve;
            _missionMessenger.OnBossUnitsSpawned += BossUnitsSpawned;
            _missionMessenger.Register<OrxPortalSpawnedEventArgs>(MissionEvent.OrxPortalSpawned, this);
            _missionMessenger.Register<TileAddedEventArgs>(MissionEvent.TileAdded, this);

            _generatedSoil = SoilHelper.GenerateMainSoil(rnd, soilToGenerate, availableBorders, availableCenters);

            if (IsBlocker)
            {
                // A new set is built so BlockedLocations is separate from Centers, then each
                // border's points are merged in.
                BlockedLocations = new HashSet<Point>(_generatedSoil.Centers);
                foreach (var border in _generatedSoil.Borders)
                {
                    BlockedLocations.UnionWith(border.GetPoints());
                }
            }

            TileSoils = new Dictionary<Point, TileSoil[]>();

            // The companion model has to be loaded before any AddTileSoil call, because
            // AddTileSoil checks _companionSoilModel to decide whether to fill CompanionTileSoils.
            if (!string.IsNullOrEmpty(_soilModel.CompanionSoilCode))
            {
                CompanionTileSoils = new Dictionary<Point, TileSoil[]>();
                _companionSoilModel = gameDataManager.Soils.GetItem(_soilModel.CompanionSoilCode);
            }

            // Centers come first, then the endpoints of borders that have no entry yet; the
            // ContainsKey checks keep Dictionary.Add from throwing on points reached twice, such
            // as a center that is also a border endpoint or a point shared by two borders. A
            // border endpoint that is not a center gets side pieces only.
            foreach (var p in _generatedSoil.Centers)
            {
                AddTileSoil(p);
            }

            foreach (var b in _generatedSoil.Borders)
            {
                if (!TileSoils.ContainsKey(b.Point1))
                {
                    AddTileSoil(b.Point1);
                }

                if (!TileSoils.ContainsKey(b.Point2))
                {
                    AddTileSoil(b.Point2);
                }
            }
        }

        /// <summary>
        /// Grows the layout with new centers and builds their pieces. No location may already have
        /// a TileSoils entry, because AddTileSoil uses Dictionary.Add, which throws on a duplicate
        /// key.
        /// </summary>
        public void Add(HashSet<Point> locations)
        {
            foreach (var location in locations)
            {
                _generatedSoil.Centers.Add(location);
                foreach (var b in location.GetBorders())
                {
                    // A border is filled only when both of its endpoints are centers. Locations
                    // are handled one at a time, so the border between two new neighbours is added
                    // when the second of them is processed, and every center and border is in
                    // place before any pieces are built below.
                    if (_generatedSoil.Centers.Contains(b.Point1) && _generatedSoil.Centers.Contains(b.Point2))
                    {
                        _generatedSoil.Borders.Add(b);
                    }
                }
            }

            // Pieces are built in a second loop so that each new location reads the finished
            // layout, while the neighbour set gathers points whose borders may have changed.
            var neighbours = new HashSet<Point>();
            foreach (var location in locations)
            {
                AddTileSoil(location);
                neighbours.UnionWith(location.GetNeighbours());
            }

            // Neighbours that already have pieces may have gained a shared border, so rebuild them.
            neighbours.ExceptWith(locations);
            foreach (var point in neighbours)
            {
                UpdateTileSoil(point);
            }
        }

        /// <summary>
        /// A portal clears only when the model has a player-avoid range; the structure and
        /// nomad-land flags are false here.
        /// </summary>
        public void Consume(OrxPortalSpawnedEventArgs eventArgs)
        {
            ClearTile(eventArgs.OrxPortal.Location, false);
        }

        /// <summary>
        /// Clears GetCircleRange(0) around the first unit's location, and only for soils with a
        /// player-avoid range.
        /// </summary>
        private void BossUnitsSpawned(IOrxUnit[] units)
        {
            if (_soilModel.AvoidPlayerTileRange.HasValue)
            {
                ClearRange(units[0].Location.GetCircleRange(0));
            }
        }

        /// <summary>
        /// Clears the location connected to the reserved corner, and only for soils with a
        /// player-avoid range.
        /// </summary>
        private void BossCornerReserve(Corner corner)
        {
            if (_soilModel.AvoidPlayerTileRange.HasValue)
            {
                ClearRange(corner.GetConnectedLocation());
            }
        }

        /// <summary>
        /// The nomad-land clear and the player-range clear are independent and can both run, while
        /// the radius-1 structure clear applies only when there is no player-avoid range. Example:
        /// with AvoidPlayerTileRange 2 and AvoidStructures set, a tile with a castle side clears
        /// GetCircleRange(2) and the structure rule is skipped.
        /// </summary>
        public void ClearTile(Point location, bool hasStructure = false, bool hasNomadLand = false)
        {
            if (_soilModel.AvoidNomadLandsRange.HasValue&&hasNomadLand)
            {
                ClearRange(location.GetCircleRange(_soilModel.AvoidNomadLandsRange.Value));
            }
            if (_soilModel.AvoidPlayerTileRange.HasValue)
            {
                ClearRange(location.GetCircleRange(_soilModel.AvoidPlayerTileRange.Value));
            }
            else if (_soilModel.AvoidStructures && hasStructure)
            {
                    ClearRange(location.GetCircleRange(1));
            }
        }

        /// <summary>
        /// Clears exactly one point, whatever the model's avoid settings are.
        /// </summary>
        public void ForceClearTile(Point location)
        {
            ClearRange(new []{location});
        }

        public void Consume(TileAddedEventArgs eventArgs)
        {
            var tile = eventArgs.Tile;
            // A tile counts as having a structure when any side is a castle or a nomad land;
            // HasNomadLandSides separately drives the nomad-land range.
            ClearTile(tile.Location, tile.Sides.Any(x => x is GroundType.Castle or GroundType.NomadLand), tile.HasNomadLandSides);
        }

        /// <summary>
        /// Removes each point's center and its borders from the layout, then rebuilds every cleared
        /// point and each neighbour, since a neighbour may have lost a shared border. Example:
        /// clearing p removes p's center and borders, so a neighbour that had a full piece loses
        /// the side facing p and is rebuilt as a three-side piece.
        /// </summary>
        private void ClearRange(Point[] voidRange)
        {
            var closestPoints = new HashSet<Point>(voidRange);

            foreach (var point in voidRange)
            {
                closestPoints.UnionWith(point.GetNeighbours());

                _generatedSoil.Centers.Remove(point);

                _generatedSoil.Borders.ExceptWith(point.GetBorders());
            }

            // All removals finish before any rebuild, so each rebuilt point reads the final
            // layout.
            foreach (var point in closestPoints)
            {
                UpdateTileSoil(point);
            }
        }

        /// <summary>
        /// Rebuilds the main pieces and, when a companion exists, the companion pieces from the
        /// same layout so the two maps stay aligned.
        /// </summary>
        private void UpdateTileSoil(Point point)
        {
            UpdatePointSoil(point, _soilModel, TileSoils, _missionMessenger, _generatedSoil, _gameDataManager, _obstacleObserver, _antiDecorationObserver);
            if (_companionSoilModel != null)
            {
                UpdatePointSoil(point, _companionSoilModel, CompanionTileSoils, _missionMessenger, _generatedSoil, _gameDataManager, _obstacleObserver, _antiDecorationObserver);
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the point already has pieces, in both the
        /// main map and the companion map.
        /// </summary>
        private void AddTileSoil(Point point)
        {
            TileSoils.Add(point, CreateTileSoils(_soilModel, _generatedSoil, point, _gameDataManager, _obstacleObserver, _missionMessenger, _antiDecorationObserver));
            if (_companionSoilModel != null)
            {
                CompanionTileSoils.Add(point, CreateTileSoils(_companionSoilModel, _generatedSoil, point, _gameDataManager, _obstacleObserver, _missionMessenger, _antiDecorationObserver));
            }
        }

        /// <summary>
        /// Does nothing for points with no entry, so clearing never creates pieces where there were
        /// none. Old pieces are destroyed before new ones are created from the current layout, and
        /// an empty result removes the key so later passes skip the point.
        /// </summary>
        private static void UpdatePointSoil(Point location, SoilModel soilModel, Dictionary<Point, TileSoil[]> tileSoilsMap, MissionMessenger missionMessenger, GeneratedSoil generatedSoil, IGameDataManager gameDataManager, ObstacleObserver obstacleObserver, IAntiDecorationObserver antiDecorationObserver)
        {
            if (tileSoilsMap.TryGetValue(location, out var tileSoils))
            {
                foreach (var tileSoil in tileSoils)
                {
                    tileSoil.Destroy();
                }

                var newSoils = CreateTileSoils(soilModel, generatedSoil, location, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver);
                if (newSoils.Length > 0)
                {
                    tileSoilsMap[location] = newSoils;
                }
                else
                {
                    tileSoilsMap.Remove(location);
                }
            }
        }

        /// <summary>
        /// Reads the point's own center and its four borders from the layout and turns them into
        /// the five flags used by the piece table.
        /// </summary>
        private static TileSoil[] CreateTileSoils(SoilModel soilModel, GeneratedSoil generatedSoil, Point point, IGameDataManager gameDataManager, ObstacleObserver obstacleObserver, MissionMessenger missionMessenger, IAntiDecorationObserver antiDecorationObserver)
        {
            var centerFilled = generatedSoil.Centers.Contains(point);
            var topFilled = generatedSoil.Borders.Contains(point.GetTopBorder());
            var rightFilled = generatedSoil.Borders.Contains(point.GetRightBorder());
            var bottomFilled = generatedSoil.Borders.Contains(point.GetBottomBorder());
            var leftFilled = generatedSoil.Borders.Contains(point.GetLeftBorder());

            return CreateTileSoil(soilModel, point, centerFilled, topFilled, rightFilled, bottomFilled, leftFilled, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver);
        }

        /// <summary>
        /// Maps the five flags to pieces: with a filled center, one combined piece chosen by fill
        /// type and rotation; with an empty center, one TopSide piece per filled side. For TopSide,
        /// the one-side cases fix the rotations as 0 top, 90 left, 180 bottom and 270 right.
        /// Example: top and right filled with a center gives one TopRightSides at 0; without the
        /// center it gives TopSide at 0 and 270.
        /// </summary>
        private static TileSoil[] CreateTileSoil(SoilModel soilModel, Point point, bool centerFilled, bool topFilled, bool rightFilled, bool bottomFilled, bool leftFilled, IGameDataManager gameDataManager, ObstacleObserver obstacleObserver, MissionMessenger missionMessenger, IAntiDecorationObserver antiDecorationObserver)
        {
// All sides filled
            if (topFilled && rightFilled && bottomFilled && leftFilled)
            {
                if (centerFilled)
                {
                    return new[] { GetTileSoil(soilModel, point, SoilFillType.Full, Rotation.Rotation0, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
                }

                return new[]
                {
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation0, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation90, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation180, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation270, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver), };
            }

// Three side filled
            if (topFilled && rightFilled && bottomFilled && !leftFilled)//left is empty
            {
                // TopRightBottomSides at 0 is the piece with the left side empty; each further 90
                // degrees moves the gap to bottom, right and then top, as in the next three cases.
                if (centerFilled)
                {
                    return new[] { GetTileSoil(soilModel, point, SoilFillType.TopRightBottomSides, Rotation.Rotation0, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
                }

                return new[] { GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation0, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation180, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation270, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
            }
            if (topFilled && rightFilled && !bottomFilled && leftFilled) //bottom is empty
            {
                if (centerFilled)
                {
                    return new[] { GetTileSoil(soilModel, point, SoilFillType.TopRightBottomSides, Rotation.Rotation90, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
                }

                return new[] { GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation0, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation90, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation270, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
            }
            if (topFilled && !rightFilled && bottomFilled && leftFilled) //right is empty
            {
                if (centerFilled)
                {
                    return new[] { GetTileSoil(soilModel, point, SoilFillType.TopRightBottomSides, Rotation.Rotation180, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
                }

                return new[] { GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation0, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation90, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation180, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
            }
            if (!topFilled && rightFilled && bottomFilled && leftFilled) //top is empty
            {
                if (centerFilled)
                    return new[] { GetTileSoil(soilModel, point, SoilFillType.TopRightBottomSides, Rotation.Rotation270, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };

                return new[] { GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation90, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation180, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation270, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
            }

            // Two sides filled
            if (topFilled && rightFilled && !bottomFilled && !leftFilled) //bottom and left are empty
            {
                // TopRightSides at 0 covers top and right; 90, 180 and 270 give top-left,
                // bottom-left and bottom-right in the cases that follow.
                if (centerFilled)
                {
                    return new[] { GetTileSoil(soilModel, point, SoilFillType.TopRightSides, Rotation.Rotation0, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
                }

                return new[] { GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation0, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation270, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
            }
            if (topFilled && !rightFilled && !bottomFilled && leftFilled)//right and bottom are empty
            {
                if (centerFilled)
                {
                    return new[] { GetTileSoil(soilModel, point, SoilFillType.TopRightSides, Rotation.Rotation90, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
                }

                return new[] { GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation0, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation90, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
            }
            if (!topFilled && !rightFilled && bottomFilled && leftFilled)//top and right are empty
            {
                if (centerFilled)
                {
                    return new[] { GetTileSoil(soilModel, point, SoilFillType.TopRightSides, Rotation.Rotation180, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
                }

                return new[] { GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation90, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation180, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
            }
            if (!topFilled && rightFilled && bottomFilled && !leftFilled)//top and left are empty
            {
                if (centerFilled) return new[] { GetTileSoil(soilModel, point, SoilFillType.TopRightSides, Rotation.Rotation270, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };

                return new[] { GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation180, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation270, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
            }
            if (topFilled && !rightFilled && bottomFilled && !leftFilled)//right and left are empty
            {
                // TopBottomSides needs only 0 and 90, for the top-bottom and left-right pairs.
                if (centerFilled) return new[] { GetTileSoil(soilModel, point, SoilFillType.TopBottomSides, Rotation.Rotation0, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };

                return new[] { GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation0, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation180, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
            }
            if (!topFilled && rightFilled && !bottomFilled && leftFilled)//top and bottom are empty
            {
                if (centerFilled) return new[] { GetTileSoil(soilModel, point, SoilFillType.TopBottomSides, Rotation.Rotation90, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };

                return new[] { GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation90, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver),
                    GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation270, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };
            }

            // One side filled
            if (topFilled && !rightFilled && !bottomFilled && !leftFilled)
                return new[] { GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation0, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };

            if (!topFilled && !rightFilled && !bottomFilled && leftFilled)
                return new[] { GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation90, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };

            if (!topFilled && !rightFilled && bottomFilled && !leftFilled)
                return new[] { GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation180, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };

            if (!topFilled && rightFilled && !bottomFilled && !leftFilled)
                return new[] { GetTileSoil(soilModel, point, SoilFillType.TopSide, Rotation.Rotation270, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };

            // With no sides filled, a bare center gets a Center piece, and a point with nothing
            // filled gets an empty array, which UpdatePointSoil treats as removal.
            if (centerFilled)
                return new[] { GetTileSoil(soilModel, point, SoilFillType.Center, Rotation.Rotation0, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver) };

            return Array.Empty<TileSoil>();
        }

        /// <summary>
        /// Every piece is created with the same observers and messenger, and only the point, fill
        /// type and rotation differ.
        /// </summary>
        private static TileSoil GetTileSoil(SoilModel soilModel, Point point, SoilFillType soilFillType, Rotation rotation, IGameDataManager gameDataManager, ObstacleObserver obstacleObserver, MissionMessenger missionMessenger, IAntiDecorationObserver antiDecorationObserver)
        {
            return new TileSoil(point, rotation, soilModel, soilFillType, gameDataManager, obstacleObserver, missionMessenger, antiDecorationObserver);
        }
    }
}
