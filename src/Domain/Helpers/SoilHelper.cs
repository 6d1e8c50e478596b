/*
 * Places one soil on a map made of points and the borders joining two points, and reads back which
 * ground types touch a blocked location. GenerateMainSoil repeatedly picks a random start center
 * or start border. It then either places a lone center or grows a connected structure of borders
 * and centers by recursive backtracking through StartFromBorder, TryAppendToStructure,
 * TryAppendToStructureInner and CheckCenter. Area counts 30 per border and 40 per center, and no
 * placement may push the running total above the required square. Placed elements are removed from
 * shared available and start sets, so later starts of the same soil cannot reuse them.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using static Orx.Core.Constants;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Environments;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Helpers
{
    using Services;

    public static class SoilHelper
    {
        private const GroundType BlockedLocationEmptyBorderGroundType = GroundType.Field;

        /// <summary>
        /// Returns one ground type per direction, indexed by the Direction value. Each side takes
        /// its type from the first soil, in list order, whose type is not Any and that owns the
        /// location's border on that side. Sides that no soil claims stay Field.
        /// </summary>
        public static GroundType[] GetSidesForBlockedLocation(Point location, List<Soil> soils)
        {
            GroundType[] ownSides = new[] { GroundType.Field, GroundType.Field, GroundType.Field, GroundType.Field };

            // The borders array is read with the Direction value as index, so its order must match
            // the order of EnumValues.Directions.
            Border[] borders = location.GetBorders();
            var sides = EnumValues.Directions;
            for (int i = 0; i < sides.Length; i++)
            {
                Direction side = sides[i];
                foreach (Soil soil in soils)
                {
                    if (soil.GroundType != GroundType.Any && soil.Borders.Contains(borders[(int)side]))
                    {
                        ownSides[(int)side] = soil.GroundType;
                        // Stopping at the first match lets earlier soils in the list win over
                        // later ones on a shared border.
                        break;
                    }
                }
            }

            return ownSides;
        }

        /// <summary>
        /// Wraps a soil model into a generation request whose required count is
        /// availableLocationsCount times FillPercent. A null map model, or a product of zero or
        /// less, returns false with soilToGenerate set to default.
        /// </summary>
        internal static bool TryCreateSoilToGenerate(MapSoilModel mapSoilModel, SoilModel soilModel, out SoilToGenerate soilToGenerate, int availableLocationsCount)
        {
            if (mapSoilModel != null)
            {
                // Example: 12 available locations with FillPercent 25 give 12 * 25 = 300, which is
                // passed on as the required amount.
                int requiredCount = availableLocationsCount * mapSoilModel.FillPercent;
                if (requiredCount > 0)
                {
                    soilToGenerate = new SoilToGenerate(soilModel, requiredCount, mapSoilModel);
                    return true;
                }
            }
            soilToGenerate = default;
            return false;
        }

        /// <summary>
        /// Grows one soil into result until its placed square reaches soilToGenerate.RequiredSquare
        /// or no start center or border remains. The two input sets are copied first, so the
        /// caller's sets stay unchanged while the copies shrink as this soil claims elements.
        /// </summary>
        internal static GeneratedSoil GenerateMainSoil(Random rnd, SoilToGenerate soilToGenerate, HashSet<Border> availableBorders, HashSet<Point> availableCenters)
        {
            GeneratedSoil result = new GeneratedSoil();
            if (availableBorders.Count == 0 && availableCenters.Count == 0)
            {
                return result;
            }

            int currentSoilSquare = 0;

            var soilAvailableCenters = new HashSet<Point>(availableCenters);
            var soilAvailableBorders = new HashSet<Border>(availableBorders);

            HashSet<Point> availableStartCenters = new HashSet<Point>(availableCenters);
            HashSet<Border> availableStartBorders;
            // With one required part and no connect chance only lone centers are placed, so no
            // border is offered as a start.
            if (soilToGenerate.MinPartCount == 1 && soilToGenerate.ConnectPercent == 0)
            {
                availableStartBorders = new HashSet<Border>();
            }
            else
            {
                availableStartBorders = new HashSet<Border>(availableBorders);
            }

            // Upper bound on loop passes. Every pass removes at least one start element:
            // StartFromCenter always drops its center, and StartFromBorder drops the chosen border
            // on failure or the whole new structure, which contains it, on success. Going past
            // this count therefore means that rule was broken.
            int tempEndCount = availableStartCenters.Count + availableStartBorders.Count;


            while (currentSoilSquare < soilToGenerate.RequiredSquare && (availableStartCenters.Count > 0 || availableStartBorders.Count > 0))
            {
                tempEndCount--;
                if (tempEndCount < 0)
                {
                    throw new ApplicationException("Infinite while!");
                }

                // A center start is taken in isolated mode, when no start border remains, or with
                // one required part when a roll of 0-99 reaches ConnectPercent. For example,
                // ConnectPercent 30 sends about 70 in 100 such passes to a center. With
                // MinPartCount above 1 a border start is used whenever one exists. The loop
                // condition keeps the start borders non-empty whenever the pass falls through.
                if (availableStartCenters.Count > 0)
                {
                    // если нет задачи связанного грунта - делаем отдельно, иначе - случайно отдельный центр, или центр со стартовой границей
                    if (soilToGenerate.MinPartCount == 1 && soilToGenerate.ConnectPercent == 0 ||
                        availableStartBorders.Count == 0 ||
                        ((soilToGenerate.MinPartCount == 1) && (soilToGenerate.ConnectPercent == 0 || rnd.Next(100) >= soilToGenerate.ConnectPercent)))
                    {
                        // нужен только центр

                        // рандомно выбираем центр из доступного
                        Point startCenter = availableStartCenters.GetRandomElement(rnd);
                        StartFromCenter(startCenter, rnd, soilToGenerate, soilAvailableCenters, soilAvailableBorders, availableStartCenters, result, availableStartBorders, ref currentSoilSquare);
                        continue;
                    }
                }
                // стартуем с границы
                // рандомно выбираем границу из недоступных выше
                Border startBorder = availableStartBorders.GetRandomElement(rnd);
                StartFromBorder(rnd, soilToGenerate, availableStartBorders, soilAvailableBorders, soilAvailableCenters, ref currentSoilSquare, result, availableStartCenters, startBorder);
            }

            return result;
        }

        /// <summary>
        /// Tries to grow one structure from startBorder, starting from empty working sets and a
        /// part count of 0. On success the structure is recorded in generatedSoil, removed from
        /// both start sets and the soil's available sets, and its square is added. On failure only
        /// startBorder leaves the start borders, so it cannot be picked again.
        /// </summary>
        private static void StartFromBorder(
            Random rnd,
            SoilToGenerate soilToGenerate,
            HashSet<Border> availableStartBorders,
            HashSet<Border> soilAvailableBorders,
            HashSet<Point> soilAvailableCenters,
            ref int currentSoilSquare,
            GeneratedSoil generatedSoil,
            HashSet<Point> availableStartCenters,
            Border startBorder)
        {
            HashSet<Border> newPossibleBorders = new HashSet<Border>();
            HashSet<Point> newCenters = new HashSet<Point>();

            HashSet<Border> newcertainBorders = new HashSet<Border>();

            // The argument order maps newPossibleBorders to the structure's borders, newCenters to
            // its centers, and the empty newcertainBorders to the initial frontier.
            if (TryAppendToStructure(
                startBorder,
                soilToGenerate,
                rnd,
                0,
                soilAvailableBorders,
                soilAvailableCenters,
                newPossibleBorders,
                newCenters,
                newcertainBorders,
                currentSoilSquare))
            {
                // удачно нашлась структура
                // устанавливаем новые границы и центры
                generatedSoil.Borders.UnionWith(newPossibleBorders);
                generatedSoil.Centers.UnionWith(newCenters);

                // удаляем из доступных для старта
                foreach (Border newPossibleBorder in newPossibleBorders)
                {
                    availableStartBorders.Remove(newPossibleBorder);
                }

                foreach (Point newCenter in newCenters)
                {
                    availableStartCenters.Remove(newCenter);
                }

                // удаляем из доступных для следующих грунтов
                soilAvailableBorders.ExceptWith(newPossibleBorders);
                soilAvailableCenters.ExceptWith(newCenters);
                // Example: a structure of 3 borders and 1 center adds 3 * 30 + 40 = 130 to the
                // running square.
                currentSoilSquare += GetStructureSquare(newPossibleBorders, newCenters);
            }
            else
            {
                // резуьтатов нет - удаляем рандомно выбранную границу из возможных для старта
                availableStartBorders.Remove(startBorder);
            }

        }

        /// <summary>
        /// Adds borderToAdd to the structure, checks its two end points with CheckCenter, then lets
        /// TryAppendToStructureInner decide whether the structure is connected enough and fits. On
        /// failure every change made at this level is undone, so the caller sees the shared sets as
        /// they were before the call. On success the changes stay. partsCount is passed by value,
        /// so counts from a failed branch never reach sibling branches.
        /// </summary>
        private static bool TryAppendToStructure(
            Border borderToAdd,
            SoilToGenerate soilToGenerate,
            Random rnd,
            int partsCount,
            HashSet<Border> currentAvailableBorders,
            HashSet<Point> currentAvailableCenters,
            HashSet<Border> currentBorders,
            HashSet<Point> currentCenters,
            HashSet<Border> possibleBorders,
            int currentSoilSquare)
        {
            // The frontier is copied so that borders CheckCenter adds at this level stay out of
            // the caller's frontier when this branch is rolled back.
            HashSet<Border> newPossibleBorders = new HashSet<Border>(possibleBorders);
            newPossibleBorders.Remove(borderToAdd);
            currentBorders.Add(borderToAdd);
            currentAvailableBorders.Remove(borderToAdd);

            bool isPoint1Set = false;
            // A point joins the structure as a center only when CheckCenter reports it closed by
            // another structure border; otherwise partsCount is raised instead.
            if (CheckCenter(borderToAdd, ref partsCount, currentAvailableCenters, currentAvailableBorders, currentBorders, currentCenters, borderToAdd.Point1, newPossibleBorders))
            {
                isPoint1Set = true;
                currentCenters.Add(borderToAdd.Point1);
                currentAvailableCenters.Remove(borderToAdd.Point1);
            }

            bool isPoint2Set = false;
            if (CheckCenter(borderToAdd, ref partsCount, currentAvailableCenters, currentAvailableBorders, currentBorders, currentCenters, borderToAdd.Point2, newPossibleBorders))
            {
                isPoint2Set = true;
                currentCenters.Add(borderToAdd.Point2);
                currentAvailableCenters.Remove(borderToAdd.Point2);
            }

            // проверяем по частям
            if (TryAppendToStructureInner(soilToGenerate, rnd, partsCount, ref currentBorders, ref currentCenters, currentSoilSquare, newPossibleBorders, currentAvailableBorders, currentAvailableCenters))
            {
                return true;
            }

            // неудача
            // откатываем все назад
            currentBorders.Remove(borderToAdd);
            // The rollback runs in reverse of the additions above and restores only the centers
            // this level actually added.
            currentAvailableBorders.Add(borderToAdd);

            if (isPoint1Set)
            {
                currentCenters.Remove(borderToAdd.Point1);
                currentAvailableCenters.Add(borderToAdd.Point1);
            }

            if (isPoint2Set)
            {
                currentCenters.Remove(borderToAdd.Point2);
                currentAvailableCenters.Add(borderToAdd.Point2);
            }

            return false;
        }

        /// <summary>
        /// Rejects the structure if it already overflows the remaining square. Below MinPartCount
        /// parts it must extend through some frontier border, tried in random order, to succeed. At
        /// or above that count it may extend with ConnectPercent chance, and a failed extension
        /// costs nothing. Every deeper level repeats this, so ConnectPercent 100 keeps growing the
        /// structure until no frontier border fits.
        /// </summary>
        private static bool TryAppendToStructureInner(SoilToGenerate soilToGenerate, Random rnd, int partsCount, ref HashSet<Border> currentBorders, ref HashSet<Point> currentCenters, int currentSoilSquare, HashSet<Border> newPossibleBorders, HashSet<Border> currentAvailableBorders, HashSet<Point> currentAvailableCenters)
        {
            // Example: RequiredSquare 250 with 180 already placed leaves room for 70, so two
            // borders (60) fit but two borders and a center (100) do not.
            int tempSquare = GetStructureSquare(currentBorders, currentCenters);

            if (currentSoilSquare + tempSquare > soilToGenerate.RequiredSquare)
            {
                // структура слишком большая неприемлема
                return false;
            }

            // проверяем на связанность
            bool hasConnect = partsCount >= soilToGenerate.MinPartCount;
            // A lone border whose two end points stay open counts 2 parts. MinPartCount 2 is
            // therefore met at once, while MinPartCount 3 needs at least one more border.
            if (!hasConnect)
            {
                foreach (Border newPossibleBorder in newPossibleBorders.OrderByRandom(rnd))
                {
                    if (TryAppendToStructure(
                        newPossibleBorder,
                        soilToGenerate,
                        rnd,
                        partsCount,
                        currentAvailableBorders,
                        currentAvailableCenters,
                        currentBorders,
                        currentCenters,
                        newPossibleBorders,
                        currentSoilSquare))
                    {
                        hasConnect = true;
                        break;
                    }
                }
            }
            else
            {
                // достаточная связанность - можно пробовать расширить - если повезет
                if (soilToGenerate.ConnectPercent == 100 || rnd.Next(100) < soilToGenerate.ConnectPercent)
                {
                    foreach (Border newPossibleBorder in newPossibleBorders.OrderByRandom(rnd))
                    {
                        if (TryAppendToStructure(
                        newPossibleBorder,
                        soilToGenerate,
                        rnd,
                        partsCount,
                        currentAvailableBorders,
                        currentAvailableCenters,
                        currentBorders,
                        currentCenters,
                        newPossibleBorders,
                        currentSoilSquare))
                        {
                            break;
                        }
                    }
                }
            }

            // проверяем если ли достаточная связанность и площадь
            if (hasConnect)
            {
                // проверяем площадь
                int count = GetStructureSquare(currentBorders, currentCenters);

                // Measured again after any extension, since successful deeper calls leave their
                // borders and centers in the shared sets.
                if (currentSoilSquare + count <= soilToGenerate.RequiredSquare)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The area rule used throughout this class: 30 per border and 40 per center.
        /// </summary>
        private static int GetStructureSquare(HashSet<Border> newBorders, HashSet<Point> newCenters)
        {
            int square = 30 * newBorders.Count + 40 * newCenters.Count;

            return square;
        }

        /// <summary>
        /// Decides whether point becomes a structure center. A point already in the structure
        /// changes nothing. An available point is closed, and true is returned, when another of its
        /// borders is already in the structure. Its other available borders go onto the frontier
        /// either way, and an unclosed point raises partsCount. An unavailable point also raises
        /// partsCount.
        /// </summary>
        private static bool CheckCenter(
            Border addedBorder,
            ref int partsCount,
            HashSet<Point> currentAvailableCenters,
            HashSet<Border> availableBorders,
            HashSet<Border> currentBorders,
            HashSet<Point> currentCenters,
            Point point,
            HashSet<Border> newPossibleBorders)
        {
            if (currentCenters.Contains(point))
            {
                // центр уже в структуре
                return false;
            }

            bool result = false;
            if (currentAvailableCenters.Contains(point))
            {
                // центр доступен для добавления
                // проверяем все границы и завершаем структуру
                var borders = point.GetBordersHashSet();
                borders.Remove(addedBorder);

                // Once result is set, any further structure border falls to the else branch, but
                // it is never in availableBorders because joining the structure removed it from
                // that set.
                foreach (Border border in borders)
                {
                    if (!result && currentBorders.Contains(border))
                    {
                        result = true;
                    }
                    else if (availableBorders.Contains(border))
                    {
                        newPossibleBorders.Add(border);
                    }
                }

                if (!result)
                {
                    // центр не закрылся стуктурой
                    partsCount++;
                }
            }
            else
            {
                // центр не добавится
                partsCount++;
            }

            return result;
        }

        /// <summary>
        /// Places a lone center when one part suffices and a fresh connect roll fails; this roll is
        /// separate from the one in GenerateMainSoil. Otherwise it grows a structure from a random
        /// available border of the center, falling back to a lone center only when there is no such
        /// border and one part suffices. With MinPartCount above 1 and no available border, nothing
        /// is placed.
        /// </summary>
        private static void StartFromCenter(
            Point startCenter,
            Random rnd,
            SoilToGenerate soilToGenerate,
            HashSet<Point> soilAvailableCenters,
            HashSet<Border> soilAvailableBorders,
            HashSet<Point> availableStartCenters,
            GeneratedSoil generatedSoil,
            HashSet<Border> availableStartBorders,
            ref int currentSoilSquare)
        {
            // основной центр
            if (soilToGenerate.MinPartCount == 1 &&
                (soilToGenerate.ConnectPercent == 0 ||
                 rnd.Next(100) >= soilToGenerate.ConnectPercent))
            {
                AddSingleCenter(startCenter, soilAvailableCenters, soilAvailableBorders, generatedSoil, ref currentSoilSquare, soilToGenerate.RequiredSquare, availableStartBorders);
            }
            else
            {
                // попытаемся стартануть с пересекающейся границы
                HashSet<Border> bordersOfStartPoint = startCenter.GetBordersHashSet();
                bordersOfStartPoint.IntersectWith(soilAvailableBorders);
                if (bordersOfStartPoint.Count == 0 && soilToGenerate.MinPartCount == 1)
                {
                    AddSingleCenter(startCenter, soilAvailableCenters, soilAvailableBorders, generatedSoil, ref currentSoilSquare, soilToGenerate.RequiredSquare, availableStartBorders);
                }
                else if (bordersOfStartPoint.Count > 0)
                {
                    Border randomBorder = bordersOfStartPoint.GetRandomElement(rnd);
                    StartFromBorder(rnd, soilToGenerate, availableStartBorders, soilAvailableBorders, soilAvailableCenters, ref currentSoilSquare, generatedSoil, availableStartCenters, randomBorder);
                }
            }

            // Removed whatever happened above, which keeps the pass count in GenerateMainSoil
            // within its bound even when nothing was placed.
            availableStartCenters.Remove(startCenter);
        }

        /// <summary>
        /// Adds a center worth 40 when it still fits within requiredSquare. Otherwise nothing
        /// changes, though the caller still drops the center from the starts.
        /// </summary>
        private static void AddSingleCenter(
            Point startCenter,
            HashSet<Point> availableCenters,
            HashSet<Border> soilAvailableBorders,
            GeneratedSoil generatedSoil,
            ref int currentSoilSquare,
            int requiredSquare,
            HashSet<Border> availableStartBorders)
        {
            int newSquare = 40;
            if (currentSoilSquare + newSquare > requiredSquare)
            {
                return;
            }

            currentSoilSquare += newSquare;
            generatedSoil.Centers.Add(startCenter);
            availableCenters.Remove(startCenter);
            Border[] bordersOfStartPoint = startCenter.GetBorders();

            // Every border of the lone center is withdrawn, so no later structure of this soil can
            // reach it.
            soilAvailableBorders.ExceptWith(bordersOfStartPoint);
            availableStartBorders.ExceptWith(bordersOfStartPoint);
        }
    }
}
