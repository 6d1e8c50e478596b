/*
 * Builds integration fields and reads steering directions from them. TryCalculate seeds every
 * in-field aim cell and spreads costs outward over the four orthogonal neighbours using a queue. A
 * cell is re-queued each time TrySetBetterCost improves it, so it may be processed several times
 * before costs settle. GetBestDirection inspects the eight surrounding cells and steps to the
 * strictly cheapest one. It falls back to a straight normalized vector toward the target when the
 * location is outside the field or no neighbour is cheaper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Orx.Core.Domain.Pathfinding.FlowFields
{
    public static class FlowFieldHelper
    {
        /// <summary>
        /// Propagation uses only orthogonal steps, while direction lookup below also considers
        /// diagonals.
        /// </summary>
        private static readonly Vector2Int[] _closeNeighboursPattern = {
            Vector2Int.up,
            Vector2Int.left,
            Vector2Int.down,
            Vector2Int.right,
        };

        /// <summary>
        /// Order matters on ties. The strict comparison in GetBestDirection keeps the first
        /// cheapest neighbour, so orthogonal steps win over diagonals of equal cost.
        /// </summary>
        private static readonly Vector2Int[] _allNeighbourDirections = {
            Vector2Int.up,
            Vector2Int.left,
            Vector2Int.down,
            Vector2Int.right,
            Vector2Int.up + Vector2Int.left,
            Vector2Int.left + Vector2Int.down,
            Vector2Int.down + Vector2Int.right,
            Vector2Int.right + Vector2Int.up,
        };

        /// <summary>
        /// A single static queue shared by every TryCalculate call. It is drained by the loop below
        /// before a call returns normally.
        /// </summary>
        private static readonly Queue<FieldCell> _cellsToCheck = new Queue<FieldCell>();

        public static bool TryCalculate(ICostField costField, PathfindingMode pathfindingMode,
            HashSet<Common.Cell> aimLocations, Common.Cell[] ignoreCells, out IIntegrationField flowField)
        {
            var width = costField.Width;
            var height = costField.Height;
            var maxX = costField.MaxX;
            var maxY = costField.MaxY;
            var costsValues = costField.Costs;

            var costsValuesFromMap = new FieldCell[width, height];
            var aimsAmount = 0;

            // The HashSet has already removed duplicates. Aims outside the array are skipped, not
            // clamped: with width 20 and maxX 10, x 10 maps to index 20 and is dropped.
            foreach (var p in aimLocations)
            {
                var realX = p.x;
                var realY = p.y;
                var cellX = realX + maxX;
                var cellY = realY + maxY;

                if (IsOutOfField(cellX, cellY, width, height))
                {
                    continue;
                }

                var aim = new FieldCell(realX, realY, 0, 0);
                costsValuesFromMap[cellX, cellY] = aim;

                _cellsToCheck.Enqueue(aim);
                aimsAmount++;
            }

            // With no aim inside the field there is nothing to propagate from, so no field is
            // produced.
            if (aimsAmount == 0)
            {
                flowField = null;
                return false;
            }

            // Ignore cells are written after the aims, so one placed on an aim replaces it in the
            // array even though the aim is already queued. Being non-null, ignore cells skip the
            // cost lookup below and change only through TrySetBetterCost.
            if (ignoreCells != null)
            {
                foreach (var p in ignoreCells)
                {
                    var realX = p.x;
                    var realY = p.y;
                    var cellX = realX + maxX;
                    var cellY = realY + maxY;

                    if (IsOutOfField(cellX, cellY, width, height))
                    {
                        continue;
                    }

                    var ignoreCell = new FieldCell(realX, realY, 1, ushort.MaxValue);
                    costsValuesFromMap[cellX, cellY] = ignoreCell;
                }
            }

            // Stays false if no cell was ever improved, for example when every aim is walled in.
            // Callers treat false as no field, even though one is built.
            var hasUpdates = false;
            while (_cellsToCheck.Count > 0)
            {
                var aim = _cellsToCheck.Dequeue();

                foreach (var pattern in _closeNeighboursPattern)
                {
                    var newX = aim.X + pattern.x + maxX;
                    var newY = aim.Y + pattern.y + maxY;

                    if (!(newX >= 0
                            && newY >= 0
                            && newX < width
                            && newY < height))
                    {
                        continue;
                    }

                    var cell = costsValuesFromMap[newX, newY];

                    // A cell is created from the cost grid only the first time a neighbour reaches
                    // it. Cells never reached remain null in the result.
                    if (cell == null)
                    {
                        int cost;
                        // The mode selects which cost of the CostCell feeds the field. Any other
                        // mode throws NotSupportedException.
                        switch (pathfindingMode)
                        {
                            case PathfindingMode.Default:
                                cost = costsValues[newX, newY].Cost;
                                break;
                            case PathfindingMode.Boreal:
                                cost = costsValues[newX, newY].BorealCost;
                                break;
                            case PathfindingMode.ApproachingOrx:
                                cost = costsValues[newX, newY].ApproachingOrxCost;
                                break;
                            default:
                                var message = $"FlowFieldHelper - TryCalculate: PathfindingMode={pathfindingMode} is NOT SUPPORTED!";
                                throw new NotSupportedException(message);
                        }

                        cell = new FieldCell(newX - maxX, newY - maxY, cost, ushort.MaxValue);
                        costsValuesFromMap[newX, newY] = cell;
                    }

                    // Re-queue on every improvement so the better cost spreads on to this cell's
                    // own neighbours.
                    if (cell.TrySetBetterCost(aim))
                    {
                        hasUpdates = true;
                        _cellsToCheck.Enqueue(cell);
                    }
                }
            }

            flowField = new IntegrationField(costsValuesFromMap, width, height, maxX, maxY);
            return hasUpdates;
        }

        public static FlowFieldDirection GetBestDirection(
            Common.Cell location, Common.Cell targetLocation, IIntegrationField integrationField)
        {
            // Without a field there is nothing to follow, so a zero vector marked MovingOutOfField
            // is returned.
            if (integrationField == null)
            {
                return new FlowFieldDirection(Vector2.zero, FlowFieldPosition.MovingOutOfField);
            }

            var bestIntegrationCostFieldFromMap = integrationField.Cells;
            var width = integrationField.Width;
            var height = integrationField.Height;
            var maxX = integrationField.MaxX;
            var maxY = integrationField.MaxY;
            var cellX = location.x + maxX;
            var cellY = location.y + maxY;

            if (IsOutOfField(cellX, cellY, width, height))
            {
                return GetOutOfFieldDirection(location, targetLocation);
            }

            var fieldCell = bestIntegrationCostFieldFromMap[cellX, cellY];
            // An unvisited cell starts from byte.MaxValue (255), so any neighbour cheaper than
            // that can be chosen.
            var bestCost= fieldCell?.BestCost ?? byte.MaxValue;

            // A best cost of zero means the location itself is an aim cell.
            if (bestCost == 0)
            {
                return new FlowFieldDirection(Vector2Int.zero, FlowFieldPosition.AimReached);
            }

            Vector2Int? bestDirection = null;

            // Example: the current cell costs 7, up costs 6 and up-left costs 5. Up is taken at 6,
            // then up-left replaces it at 5. A later neighbour also at 5 would not replace it.
            foreach (var direction in _allNeighbourDirections)
            {
                var newX = location.x + direction.x + maxX;
                var newY = location.y + direction.y + maxY;

                if (IsOutOfField(newX, newY, width, height))
                {
                    continue;
                }

                var neighbourCell = bestIntegrationCostFieldFromMap[newX, newY];
                if (neighbourCell == null)
                {
                    continue;
                }

                var neighbourBestCost = neighbourCell.BestCost;
                if (neighbourBestCost < bestCost)
                {
                    bestCost = neighbourBestCost;
                    bestDirection = direction;
                }
            }

            if (bestDirection.HasValue)
            {
                return new FlowFieldDirection(bestDirection.Value, FlowFieldPosition.MovingByField);
            }

            // No cheaper neighbour, as at a local minimum or a cell cut off from the field, falls
            // back to the direct line.
            return GetOutOfFieldDirection(location, targetLocation);
        }

        private static FlowFieldDirection GetOutOfFieldDirection(Common.Cell location, Common.Cell targetLocation)
        {
            // Unity's normalized gives a zero vector when the location equals the target.
            var direction = new Vector2(targetLocation.x - location.x, targetLocation.y - location.y).normalized;
            return new FlowFieldDirection(direction, FlowFieldPosition.MovingOutOfField);
        }

        private static bool IsOutOfField(int x, int y, int width, int height)
        {
            return x < 0 || y < 0 || x >= width || y >= height;
        }
    }
}
